namespace ConfigFileUpgradeLibrary
{
    // Flag, Key Value pair pair.
    internal struct Update
    {
        /// <summary>
        /// As a struct, a default Update holds null in all three fields.
        /// </summary>
        internal string flag;
        internal string key;
        internal string value;
    }
}
