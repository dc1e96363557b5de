using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Plugin.SEM.Infrastructure.Shared
{
    /// <summary>
    /// Base of the SEM model classes: their properties keep their values in one bag keyed by
    /// property name, and the bag is what is serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class SerializableBase : INotifyPropertyChanged
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting merges the given entries into the bag, so the values that the OnDeserializing
        /// methods set stay for the keys that the stored data leaves out.
        /// </summary>
        [DataMember]
        private Dictionary<string, object> Values
        {
            get => values;
            set
            {
                foreach (var pair in value)
                    values[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Returns the stored value, or the default of the property's type while none is stored.
        /// </summary>
        protected dynamic Get([CallerMemberName] string name = null)
        {
            if (values.TryGetValue(name, out object value))
                return value;
            Type type = GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).PropertyType;
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// Stores the value; returns whether it differs from the value read before.
        /// </summary>
        protected bool Set(object value, [CallerMemberName] string name = null)
        {
            object previous = Get(name);
            values[name] = value;
            if (Equals(previous, value))
                return false;
            OnPropertyChanged(name);
            return true;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected void ApplyDefaultValues()
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var defaultValue = property.GetCustomAttribute<DefaultValueAttribute>();
                if (defaultValue != null)
                    property.SetValue(this, defaultValue.Value);
            }
        }

        /// <summary>
        /// Deserialization runs no constructor or field initializer, so the bag is created here,
        /// before the derived classes' own OnDeserializing methods run.
        /// </summary>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            values = new Dictionary<string, object>();
        }
    }
}
