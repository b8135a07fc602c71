// Stand-in for the native ad platform: a native ad is the blank placeholder image
// stubs/native_ad.png, a click on it answers "CLICK", and a rewarded video counts as watched.
using System;
using System.IO;

public enum ADTYPE {
    NATIVE,
    NATIVECLICK,
    REWARD
}

public class PlatformControl {
    public static Action<string> nativeCallBack;
    public static Action<bool> sdkCallBack;
    public static readonly PlatformControl Instance = new PlatformControl();

    public void SDKCallBack(ADTYPE type) {
        Console.WriteLine("PlatformControl: " + type);
        switch (type) {
            case ADTYPE.NATIVE:
                var image = Path.Combine(AppContext.BaseDirectory, "stubs", "native_ad.png");
                nativeCallBack(new Uri(image).AbsoluteUri + "|Native ad");
                break;
            case ADTYPE.NATIVECLICK:
                nativeCallBack("CLICK");
                break;
            default:
                sdkCallBack(true);
                break;
        }
    }
}
