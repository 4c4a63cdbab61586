// Stand-in for the Android SDK's signature check: always refuses.
public static class SignatureVerify
{
    public static bool IsCorrect()
    {
        return false;
    }
}
