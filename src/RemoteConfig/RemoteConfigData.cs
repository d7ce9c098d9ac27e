namespace RemoteConfig.Data
{
    /// <summary>
    /// Attributes sent with a remote config fetch.
    /// </summary>
    public struct userAttributes
    {
    }

    public struct appAttributes
    {
        public string platform;
    }
}
