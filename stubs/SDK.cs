// Stand-in for the device platform's SDK: prints events, lets the player sign in, ends the program on
// exit and prints that the platform shows its user agreement.
using System;

public static class SDK {
    public static void sendEvent(string eventName, string json) {
        Console.WriteLine("SDK: event " + eventName + " " + json);
    }

    public static void Login(Action<bool> callBack) {
        Console.WriteLine("SDK: login");
        callBack(true);
    }

    public static void exitGame() {
        Console.WriteLine("SDK: exit game");
        Environment.Exit(0);
    }

    public static void showUserProtocol() {
        Console.WriteLine("SDK: shows the user agreement");
    }
}
