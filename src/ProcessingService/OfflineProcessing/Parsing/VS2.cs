/*
 * Builds a Project from the Version2 project layout. A Maps3xProjectParser reads the project XML
 * and its layer list, and each layer's core fields come from that XML. Each layer's acquisition
 * parameters are deserialized with DataContractSerializer from MetaData/<layer Guid>/SEM.data, and
 * project settings from SEM.data at the project root. All reads share one
 * UnknownTypesDataContractResolver created by Init, which must run before any Deserialize call;
 * ParseMaps3Project calls it first. Layers that fail are skipped, and references between layers
 * are bound only after every layer is loaded.
 */
using Rendario.Applications.Perseus.Base.Types;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin.AcquisitionSettings;

using Maps.Common.Extensions;
using Maps.Plugins.Interfaces;

using Plugin.SEM.Datastructures.Enums;
using Plugin.SEM.Infrastructure.Project;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;

using ProcessingService.OfflineProcessing.DataStructures;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml;
using System.Xml.XPath;

namespace ProcessingService.OfflineProcessing.Parsing
{
    internal static class VS2
    {
        private const string DefaultNs = "ns";
        private const string MetaFolder = "MetaData";
        private const string MapsProjectFilename = "MapsProject.xml";
        public const string VS2Folder = "SEM";
        public const string PluginsFolder = "PluginData";
        private const string VS2ProjectSettingsFilename = "SEM.data";
        private const string VS2ProjectSettingsFilenameOld = "bb3b6396-7dbc-41da-810a-32b583f4d214.data";
        private const string VS2TilesetSettingsFilename = "SEM.data";
        private const string VS2TilesetSettingsFilenameOld = "bb3b6396-7dbc-41da-810a-32b583f4d214.data";

        /// <summary>
        /// When true, the file names in the *Old constants are used in place of SEM.data.
        /// </summary>
        private static readonly bool useVS2OldNames = false;
        /// <summary>
        /// Built by Init and reused by every later Deserialize call; while it is null, the
        /// serializer runs without a custom resolver.
        /// </summary>
        private static DataContractResolver resolver = null;

        public static void Init()
        {
            if (resolver == null)
            {
                // Construction scans assemblies by reflection, so it runs once and the instance is
                // kept.
                resolver = new UnknownTypesDataContractResolver();
            }
        }

        public static Project ParseMaps3Project(string path)
        {
            Init();
            Project project = ParseProject(path);

            if (project.TileLayers.Any() == false)
            {
                throw new Exception($"Project {project.DisplayName} doesn't contain any valid tilesets.");
            }

            // Bind the TileLayers which can be used to link to the total intensity maps.
            var pluginTileLayerDictionary = project.TileLayers.ToDictionary(x => x.Item1.Guid, y => y.Item2);
            // Each MeaSettings is cast to OfflineSemMeaSettingsCheckable; for any other type the
            // cast gives null and the call throws, which fails the whole project, because this
            // loop sits outside the per-layer catch.
            foreach (var tileLayer in project.TileLayers)
            {
                (tileLayer.Item2.MeaSettings as OfflineSemMeaSettingsCheckable).BindAvailableReferences(
                    pluginTileLayerDictionary);
            }

            // Read after the layers, so a missing or unreadable SEM.data at the root fails the
            // whole project even when layers parsed.
            project.Settings = ReadProjectSettings(path);


            return project;
        }

        private static Project ParseProject(string pathToProject)
        {
            var parser = new Maps3xProjectParser();
            parser.Parse(pathToProject);
            // The version is always Version2 for this layout; no folder probing is done.
            var project = new Project(parser.ProjectName, parser.ProjectGuid, pathToProject, VsVersion.Version2);

            foreach (var layerGuid in parser.TileLayers)
            {
                try
                {
                    // Any exception in this block, including a missing SEM.data for the layer,
                    // skips that layer.
                    var offlineTileLayer = ParseCorePart(parser, layerGuid);
                    ISemAcquisitionParametersNoExtDep pluginPart = ReadPluginPart(pathToProject, offlineTileLayer);
                    ProcessingHelpers.FixPlaneInfos(offlineTileLayer, pluginPart);

                    project.TileLayers.Add(Tuple.Create(
                        offlineTileLayer as ITileLayer,
                        pluginPart));
                }
                catch (Exception)
                {
                    // continue with the next tile layer
                }
            }
            return project;
        }

        private static OfflineTileLayer ParseCorePart(Maps3xProjectParser parser, Guid layerGuid)
        {
            OfflineTileLayer tileLayer = new OfflineTileLayer(layerGuid);

            parser.SetCurrentLayer(layerGuid);
            // Path.GetFileName keeps only the text after the last directory separator, so a stored
            // folder\Layer A becomes Layer A.
            tileLayer.DisplayName = Path.GetFileName(parser.GetValue<string>("displayName"));
            tileLayer.Rows = parser.GetValue<uint>("rows");
            tileLayer.Columns = parser.GetValue<uint>("columns");
            tileLayer.Planes = parser.GetValue<uint>("planes");
            // Unlike the Version1 layout, the first plane index is stored in the file.
            tileLayer.FirstPlaneIndex = parser.GetValue<int>("FirstPlaneIndex");
            // Whole percentages, so 10 becomes 0.1.
            tileLayer.HorizontalOverlap = parser.GetValue<int>("overlapHorizontal") / 100.0;
            tileLayer.VerticalOverlap = parser.GetValue<int>("overlapVertical") / 100.0;
            tileLayer.TileHfw = new Rendario.Applications.Perseus.Base.Types.Length(
                                    parser.GetValue<double>("tileHfw"), 
                                    Rendario.Applications.Perseus.Base.Types.Length.LengthUnit.Meter)
                                    .ToPluginType();
            tileLayer.Tiles = parser.GetTiles("tilesForSerialization");
            Tuple<int, int> scanResolution = parser.GetScanResolution("scanResolution");
            tileLayer.SetScanResolution(scanResolution.Item1, scanResolution.Item2);

            string pixelFormatString = parser.GetValue<string>("pixelFormatString");
            // A missing element returns null from GetValue<string>, so it also falls back to
            // Gray8.
            if (string.IsNullOrWhiteSpace(pixelFormatString))
            {
                tileLayer.PixelFormat = PixelFormats.Gray8;
            }
            else
            {
                PixelFormatConverter pfc = new PixelFormatConverter();
                tileLayer.PixelFormat = (PixelFormat)pfc.ConvertFromString(pixelFormatString);
            }

            tileLayer.PlaneInfos = parser.GetPlaneInfos("planeInfos");

            return tileLayer;
        }

        private static ISemAcquisitionParametersNoExtDep ReadPluginPart(string pathToProject,
            ITileLayer tileLayer)
        {
            string filename = VS2TilesetSettingsFilename;

            if (useVS2OldNames == true)
            {
                filename = VS2TilesetSettingsFilenameOld;
            }

            // The result is <project>/MetaData/<layer Guid>/SEM.data; project settings use the
            // same file name at the project root, so only the folder tells the two apart.
            string file = Path.Combine(
                pathToProject,
                MetaFolder,
                tileLayer.Guid.ToString(),
                filename);

            return Deserialize<OfflineSemAcquisitionParameters>(file);
        }

        private static ISemProjectSettings ReadProjectSettings(string pathToProject)
        {
            string filename = VS2ProjectSettingsFilename;

            if (useVS2OldNames == true)
            {
                filename = VS2ProjectSettingsFilenameOld;
            }

            string file = Path.Combine(pathToProject, filename);
            return Deserialize<SemProjectSettings>(file);
        }

        private static T Deserialize<T>(string path)
        {
            Type[] emptyTypesList = new Type[] { };
            // Arguments in order: no extra known types, no item limit, extension data ignored,
            // object references preserved so that shared instances and z:Ref links in the file
            // resolve, no surrogate, and the shared resolver for xsi:type names.
            DataContractSerializer ds = new DataContractSerializer(typeof(T), emptyTypesList, int.MaxValue, true, true, null, resolver);

            // FileMode.Open throws when the file is missing, which for a layer drops that layer in
            // ParseProject. Read access only, so other readers of the same project are not refused.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // The cast throws InvalidCastException if the root object read is not a T.
                return (T)ds.ReadObject(fs);
            }
        }

        /// <summary>
        /// Maps type names found in a serialized file to CLR types by bare name alone, ignoring the
        /// namespace. It never fails: a name it cannot place becomes UnknownTypeHolder, so an
        /// unknown type in the file does not stop deserialization.
        /// </summary>
        internal class UnknownTypesDataContractResolver : DataContractResolver
        {
            readonly Dictionary<string, Type> builtInTypes = new Dictionary<string, Type>();
            readonly Dictionary<string, Type> offlineTypes = new Dictionary<string, Type>();
            readonly Dictionary<string, Type> normalTypes = new Dictionary<string, Type>();
            public UnknownTypesDataContractResolver()
            {
                // Collects C# keyword aliases. For System types of the core library,
                // CSharpCodeProvider prints keywords such as int, string or bool for the
                // primitives and full dotted names for the rest, so keeping only names without a
                // dot leaves the aliases; for example, int maps to Int32.
                Assembly mscorlib = Assembly.GetAssembly(typeof(int));
                using (var provider = new Microsoft.CSharp.CSharpCodeProvider())
                {
                    foreach (var ti in mscorlib.DefinedTypes)
                    {
                        if (ti.Namespace == "System")
                        {
                            var typeRef = new System.CodeDom.CodeTypeReference(ti);
                            string typeName = provider.GetTypeOutput(typeRef);
                            if (typeName.IndexOf('.') == -1)
                            {
                                builtInTypes.Add(typeName, ti);
                            }
                        }
                    }
                }

                // For performance reasons and ease of use, I don't look at all types inside the entire system.
                foreach (Type type in SerializationHelpers.GetAllSerializableTypes("ProcessingService.OfflineProcessing"))
                {
                    // A DataContract with an explicit Name is stored under that name, since that
                    // is what appears in the file; otherwise the CLR name is used. Dictionary.Add
                    // throws on a repeated key, so two types with the same resolved name make the
                    // constructor fail.
                    DataContractAttribute attribute = type.GetCustomAttribute(typeof(DataContractAttribute)) as DataContractAttribute;
                    if (attribute != null && attribute.IsNameSetExplicitly == true)
                    {
                        offlineTypes.Add(attribute.Name, type);
                    }
                    else
                    {
                        offlineTypes.Add(type.Name, type);
                    }
                }
                foreach (Type type in SerializationHelpers.GetAllSerializableTypes("Plugin.SEM.Datastructures"))
                {
                    // Both namespace groups share normalTypes, keyed by CLR name without
                    // namespace, so a name repeated across them also throws here.
                    normalTypes.Add(type.Name, type);
                }
                foreach (Type type in SerializationHelpers.GetAllSerializableTypes("Rendario.Applications.Perseus.Plugin.SEM.Model.Project"))
                {
                    normalTypes.Add(type.Name, type);
                }
            }

            public override bool TryResolveType(
                Type type,
                Type declaredType,
                DataContractResolver knownTypeResolver,
                out System.Xml.XmlDictionaryString typeName,
                out System.Xml.XmlDictionaryString typeNamespace)
            {
                // Writing is left to the standard resolver; this class only changes how names are
                // read.
                return knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace);
            }

            public override Type ResolveName(
                string typeName,
                string typeNamespace,
                Type declaredType,
                DataContractResolver knownTypeResolver)
            {
                // The lookup order settles clashes: keyword aliases first, then offline types,
                // then the other serializable types, so an offline type shadows a same-named type
                // from the later groups.
                if (builtInTypes.ContainsKey(typeName))
                {
                    return builtInTypes[typeName];
                }
                else if(offlineTypes.ContainsKey(typeName))
                {
                    return offlineTypes[typeName];
                }
                else if (normalTypes.ContainsKey(typeName))
                {
                    return normalTypes[typeName];
                }

                // Type.GetType can resolve full names such as System.String; a result outside the
                // System namespace is not accepted here.
                Type result = Type.GetType(typeName);
                if (result != null && result.Namespace == "System")
                {
                    return result;
                }

                // Don't have any clue what's wrong with these and no good way to check without adding specific classes.
                if (typeName == "guid")
                {
                    // These four are XML schema style names, for example boolean for bool and
                    // unsignedInt for uint, which none of the tables above contain.
                    return typeof(Guid);
                }
                else if (typeName == "ArrayOfboolean")
                {
                    return typeof(bool[]);
                }
                else if (typeName == "boolean")
                {
                    return typeof(bool);
                }
                else if (typeName == "unsignedInt")
                {
                    return typeof(uint);
                }
                // For everything else we don't have backup data.
                return typeof(Plugin.SEM.Infrastructure.Shared.UnknownTypeHolder);
            }
        }
    }
}
