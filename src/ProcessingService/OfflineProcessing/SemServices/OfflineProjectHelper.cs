/*
 * Answers the planner's project queries from data Parser supplies. Acquisition parameters per tile
 * layer come from a dictionary shared by reference with Parser, and project settings are assigned
 * directly. Nothing in this class raises SemProjectSettingsChanged.
 */
using Rendario.Applications.Perseus.Base.Types;
using Plugin.SEM.Interfaces;
using System;
using System.Collections.Generic;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;

namespace ProcessingService.OfflineProcessing.SemServices
{
    class OfflineProjectHelper : IProcessingHelperNoExtDep
    {
        private Dictionary<Guid, ISemAcquisitionParametersNoExtDep> cache = new Dictionary<Guid, ISemAcquisitionParametersNoExtDep>();

        public OfflineProjectHelper()
        {
            SemSettingsService = new OfflineSemSettingsService();
        }

        public IProject CurrentProject { get; set; }

        public event EventHandler<EventArgs<string>> SemProjectSettingsChanged;

        public ISemSettingsServiceNoExtDep SemSettingsService { get; private set; }

        public ISemProjectSettings SemProjectSettings { get; set; }

        /// <summary>
        /// A tile layer without cached parameters yields null instead of throwing.
        /// </summary>
        public ISemAcquisitionParametersNoExtDep GetTilesetParameters(ITileLayer tileLayer)
        {
            if (cache.ContainsKey(tileLayer.Guid))
                return cache[tileLayer.Guid];
            return null;
        }

        /// <summary>
        /// Keeps the caller's dictionary instead of copying it, so the caller's later changes show
        /// up here.
        /// </summary>
        internal void FillCache(Dictionary<Guid, ISemAcquisitionParametersNoExtDep> cache)
        {
            this.cache = cache;
        }
    }
}
