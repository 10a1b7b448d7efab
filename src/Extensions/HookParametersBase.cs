namespace torneTec.Veos.Libraries.VeosCore.Extensions
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Implements the base class for hook parameters.
    /// </summary>
    public abstract class HookParametersBase
    {
        /// <summary>
        /// If a parameter property is set, the property and the corresponding value is stored in a dictionary
        /// object. The dictionary only allows the setting of a limited set of attributes.
        /// </summary>
        private readonly IDictionary<string, string> hookParameterDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Returns an unmodifiable copy of the properties dictionary of this instance.
        /// </summary>
        /// <returns>The requested dictionary.</returns>
        public IReadOnlyDictionary<string, string> GetProperties()
        {
            // This is a read-only view over the live dictionary, not a snapshot, so later
            // SetPropertyValue calls show through it.
            return new ReadOnlyDictionary<string, string>(this.hookParameterDictionary);
        }

        /// <summary>
        /// Sets the specified value in the dictionary for the specified name.
        /// The key name is not just specified, but is also used as the cache
        /// key. Therefore, the name should always be the same string
        /// </summary>
        /// <param name="value">The value to set.</param>
        /// <param name="name">The name associated with this dictionary key.</param>
        protected void SetPropertyValue(string value, [CallerMemberName] string name = null)
        {
            // With CallerMemberName the key is the calling property's name; a null name makes the
            // dictionary throw.
            if (this.hookParameterDictionary.ContainsKey(name))
            {
                this.hookParameterDictionary[name] = value;
            }
            else
            {
                this.hookParameterDictionary.Add(name, value);
            }
        }
    }
}
