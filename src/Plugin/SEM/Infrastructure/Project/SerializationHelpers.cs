using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Plugin.SEM.Infrastructure.Project
{
    public static class SerializationHelpers
    {
        /// <summary>
        /// The [Serializable] and [DataContract] types of the assembly of that name, or none when no
        /// such assembly can be loaded. The compiler's own classes are left out.
        /// </summary>
        public static IEnumerable<Type> GetAllSerializableTypes(string assemblyName)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(assemblyName);
            }
            catch (FileNotFoundException)
            {
                return Enumerable.Empty<Type>();
            }
            return assembly.GetTypes().Where(type =>
                !type.IsDefined(typeof(CompilerGeneratedAttribute), false)
                && (type.IsDefined(typeof(SerializableAttribute), false) || type.IsDefined(typeof(DataContractAttribute), false)));
        }
    }
}
