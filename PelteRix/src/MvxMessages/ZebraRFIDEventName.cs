namespace PelteRix.MvxMessages
{
    /// <summary>
    /// The EventName values a ZebraRFIDEventMessages carries.
    /// </summary>
    public static class ZebraRFIDEventName
    {
        public const string TagRead = "TagRead";
        public const string DeviceTrigger = "DeviceTrigger";
        public const string InventoryEvent = "InventoryEvent";
        public const string ReaderLifeCycle = "ReaderLifeCycle";
    }

    /// <summary>
    /// The EventState values of a DeviceTrigger event.
    /// </summary>
    public static class ZebraRFIDTriggerState
    {
        public const string Pressed = "Pressed";
        public const string Released = "Released";
    }
}
