/*
 * Provides the application service that plugin code sees during offline processing. It reports
 * itself as an offline plugin that is not online, and it keeps the current project in a property
 * that any caller can set and read. CurrentProject is the only property here that holds state. No
 * code in this class raises any of the declared events, so assigning CurrentProject does not raise
 * CurrentProjectChanging or CurrentProjectChanged.
 */
using Maps.Plugins.Interfaces.Services;
using System;
using System.Collections.Generic;


namespace ProcessingService.OfflineProcessing.CoreServices
{
    internal class OfflineApplication : IApplicationService
    {
        public Version Version => throw new NotImplementedException();
        public Version PluginInterfaceVersion => throw new NotImplementedException();
        public bool IsOfflineViewer => throw new NotImplementedException();
        /// <summary>
        /// A plain auto-property: it holds whatever reference was last assigned, it accepts null,
        /// and it reads null until a caller sets it.
        /// </summary>
        public IProject CurrentProject { get; set; }
        public IApplicationState DefaultState => throw new NotImplementedException();
        public IApplicationState CurrentState => throw new NotImplementedException();
        public IApplicationStateSequence CurrentSequence => throw new NotImplementedException();
        public IReadOnlyCollection<IApplicationStateSequence> AvailableSequences => throw new NotImplementedException();

        /// <summary>
        /// Fixed at true, and IsOnline below is fixed at false, so a caller that checks either flag
        /// sees the offline mode whatever project is set.
        /// </summary>
        public bool IsOfflinePlugin => true;

        public bool IsOnline => false;

#pragma warning disable 67
        public event EventHandler CurrentProjectChanging;
        public event EventHandler CurrentProjectChanged;
        public event EventHandler CurrentProjectWillBeSaved;
        public event EventHandler CurrentProjectHasBeenSaved;
        public event EventHandler CurrentStateChanged;
        public event EventHandler<ApplicationSequenceEventArgs> CurrentSequenceChanged;
        public event EventHandler<ApplicationSequenceEventArgs> StateSequenceAdded;
        public event EventHandler<ApplicationSequenceEventArgs> StateSequenceRemoved;
        public event EventHandler Closing;
        public event EventHandler Started;

        public void AddStateSequence(IApplicationStateSequence sequence)
        {
            throw new NotImplementedException();
        }

        public long GetAvailableDiskSpace()
        {
            throw new NotImplementedException();
        }

        public T GetSettings<T>()
        {
            throw new NotImplementedException();
        }


        public void RemoveStateSequence(IApplicationStateSequence sequence)
        {
            throw new NotImplementedException();
        }
        #pragma warning restore 67
    }
}
