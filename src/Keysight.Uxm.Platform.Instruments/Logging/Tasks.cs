using System.Diagnostics.Tracing;

namespace Keysight.Uxm.Platform.Logging
{
	/// <summary>
	/// Tasks for instrument command 
	/// </summary>
	public static class Tasks
    {
        /// <summary>Command Execution -- command -- sent without response expected</summary>
        public const EventTask Execute = EventTask.None + 1;

        /// <summary>Query Execution. sent command / query then wait for responses
        /// only one QueryTask at one time, no parallell query support so far
        /// </summary>
        public const EventTask Query = Execute;
    }
}
