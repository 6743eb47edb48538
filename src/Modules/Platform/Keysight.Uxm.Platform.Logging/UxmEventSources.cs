using System.Diagnostics.Tracing;

namespace Keysight.Uxm.Platform.Logging.Common
{
    /// <summary>
    /// UxmEventSources
    /// Defines the event sources of
    /// Framelwork level event source and module level event source
    /// </summary>
    static class UxmEventSources
    {
        /*
         *********************************************************************
         * UXM Core Event Sources
         *********************************************************************
         */
        public const string HislipEventSource = "Keysight-Uxm-Platform-Hislip";

        /// <summary>
        /// InstrumentEventSource uses this name in its attribute, and listeners enable that source
        /// by it.
        /// </summary>
        public const string InstrumentEventSource = "Keysight-Uxm-Platform-Instrument";

        public const string ServicesHostEventSource = "Keysight-Uxm-Platform-ServicesHost";

        public const string TestServicesEventSource = "Keysight-Uxm-Platform-TestServices";
    }

    /// <summary>
    /// UXM Event Keywords
    /// </summary>
    static class UxmPlatformKeywords
    {
        /// <summary>
        /// Keywords are bit flags combined with |. Instrument events carry UxmPlatform|Instrument =
        /// 0x0005.
        /// </summary>
        public const EventKeywords UxmPlatform = (EventKeywords)0x0001;

        public const EventKeywords HislipDriver = (EventKeywords)0x0002;

        public const EventKeywords Instrument = (EventKeywords)0x0004;

        public const EventKeywords ServiceHost = (EventKeywords)0x0008;

        public const EventKeywords TestService = (EventKeywords)10;
    }
}
