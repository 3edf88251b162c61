namespace Tags {
    /// <summary>
    /// Pool categories; each is a folder of prefabs under Resources/Prefabs.
    /// </summary>
    public enum GameTags {
        UI,
        Misc,
        Player
    }
}
