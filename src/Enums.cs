namespace GalraNo.Faxing.FaxInterface
{
    /// <summary>
    /// Enumeration for fax server types.
    /// </summary>
    public enum ServerType : byte
    {
        /// <summary>
        /// DTI MyFax/DM.
        /// </summary>
        MyFax = 0,
        
        /// <summary>
        /// BRM Rightfax.
        /// </summary>
        RightFax = 1,
        
        /// <summary>
        /// DTI FaxManbox.
        /// </summary>
        FaxMan = 2
    };
    
    /// <summary>
    /// Virtual modem status values.
    /// </summary>
    public enum ModemStatusEnum
    {
        /// <summary>
        /// Modem is disabled.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Modem is initializing.
        /// </summary>
        Initializing = 1,

        /// <summary>
        /// Modem is ready to send a fax.
        /// </summary>
        Ready = 2,

        /// <summary>
        /// Modem is in the process of sending a fax.
        /// </summary>
        Sending = 3,

        /// <summary>
        /// Modem is in the process of receiving a fax.
        /// </summary>
        Receiving = 4,

        /// <summary>
        /// Modem is unknown.
        /// </summary>
        Unknown = 5
    };
    
    /// <summary>
    /// A list of available logging levels.
    /// </summary>
    public enum LogLevel : byte
    {
        /// <summary>
        /// Logs only debug code specific messages.
        /// </summary>
        Debug = 4,

        /// <summary>
        /// Every bit of information and debug level and below.
        /// </summary>
        Everything = 3,

        /// <summary>
        /// Logs key events that are NOT full blown error messages.
        /// </summary>
        KeyEvents = 2,

        /// <summary>
        /// Error only level and above.
        /// </summary>
        ErrorOnly = 1,
    }

    /// <summary>
    /// A list of available override types.
    /// </summary>
    public enum OverrideType
    {
        /// <summary>
        /// Override applies to a location.
        /// </summary>
        Location = 0,

        /// <summary>
        /// Override applies to a practice.
        /// </summary>
        Practice = 1,
    }


}
