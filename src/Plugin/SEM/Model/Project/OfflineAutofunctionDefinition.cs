/*
 * Holds a serializable autofunction definition made of a description, a name, four selection flags
 * and two optional GUIDs. Each value is stored and read through the inherited Get and Set of
 * SerializableBase. The data contract sets its name and namespace explicitly, so the type
 * serializes under the AutofunctionDefinition contract rather than its own class name. IsTheSame
 * decides whether two definitions match using the description alone.
 */
namespace Plugin.SEM.Model.Project
{
    using Plugin.SEM.Infrastructure.Shared;
    using Plugin.SEM.Interfaces;
    using Plugin.SEM.Interfaces.Autofunctions;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so an instance
    /// referenced from several places is written once and shared again on reading.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true, Name = "AutofunctionDefinition", Namespace = "http://schemas.datacontract.org/2004/07/Plugin.SEM.Autofunctions")]
    public class OfflineAutofunctionDefinition : SerializableBase, IAutofunctionDefinitionNoExtDep
    {
        public OfflineAutofunctionDefinition()
        {
        }

        #region IAutofunctionDefinition class members
        public IAutofunctionDescription AutofunctionDescription
        {
            get
            {
                return this.Get(nameof(AutofunctionDescription));
            }
            set
            {
                this.Set(value);
            }
        }

        public bool AlignSelected
        {
            get
            {
                return this.Get(nameof(AlignSelected));
            }
            set
            {
                this.Set(value);
            }
        }

        public bool BriefSelected
        {
            get
            {
                return this.Get(nameof(BriefSelected));
            }
            set
            {
                this.Set(value);
            }
        }

        public bool LocalSelected
        {
            get
            {
                return this.Get(nameof(LocalSelected));
            }
            set
            {
                this.Set(value);
            }
        }

        public bool OnceSelected
        {
            get
            {
                return this.Get(nameof(OnceSelected));
            }
            set
            {
                this.Set(value);
            }
        }

        public string Name
        {
            get
            {
                return this.Get(nameof(Name));
            }
            set
            {
                this.Set(value);
            }
        }

        public Guid? ReducedAreaGuid
        {
            get
            {
                return this.Get(nameof(ReducedAreaGuid));
            }
            set
            {
                this.Set(value);
            }
        }

        public Guid? SelectedTilesListGuid
        {
            get
            {
                return this.Get(nameof(SelectedTilesListGuid));
            }
            set
            {
                this.Set(value);
            }
        }

        public bool IsTheSame(IAutofunctionDefinitionNoExtDep otherAfDefinition)
        {
            var comparison = true;
            // Two definitions match when the ClassName, Name and Type of their descriptions all
            // agree; the flags, Name and GUIDs of the definitions themselves are not compared. The
            // non-short-circuit & evaluates all three comparisons, and both descriptions must be
            // non-null or the member access throws.
            comparison &= this.AutofunctionDescription.ClassName == otherAfDefinition.AutofunctionDescription.ClassName
                        & this.AutofunctionDescription.Name == otherAfDefinition.AutofunctionDescription.Name
                        & this.AutofunctionDescription.Type == otherAfDefinition.AutofunctionDescription.Type;
            return comparison;
        }
        #endregion
    }
}
