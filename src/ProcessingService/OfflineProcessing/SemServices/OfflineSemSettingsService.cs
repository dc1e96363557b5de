/*
 * Supplies one default SEM application settings object created with the service. Close does
 * nothing, and nothing here raises PropertyChanged.
 */
using System.ComponentModel;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;

namespace ProcessingService.OfflineProcessing.SemServices
{
    internal class OfflineSemSettingsService : ISemSettingsServiceNoExtDep
    {
        public ISemAppSettingsNoExtDep Settings { get; } = new SemAppSettingsNoExtDep();

        public event PropertyChangedEventHandler PropertyChanged;

        public void Close()
        { }
    }
}
