namespace Assets.eagleeyes
{
    /// <summary>
    /// What EagleMgr hands the voice engine's callbacks to: a status or event code, a recognised
    /// string, and raw data.
    /// </summary>
    public interface EagleListener
    {
        void OnCmd(int cmd);
        void OnString(string str);
        void OnData(byte[] data);
    }
}
