// Stand-in for the analytics service: prints what it would record.
using System;

public class TalkingDataTools {
    public static readonly TalkingDataTools Instance = new TalkingDataTools();

    public void TkEvent(string eventName, string value) {
        Console.WriteLine("Analytics: event " + eventName + " " + value);
    }

    public void TkGetVirtualMonney(int num, string reason) {
        Console.WriteLine("Analytics: virtual money " + num + " " + reason);
    }

    public void SetTkName(string userName) {
        Console.WriteLine("Analytics: name " + userName);
    }
}
