using System.Diagnostics.CodeAnalysis;

namespace Telbezo.Infrastructure.Navigation
{
    /// <summary>
    /// Base for Screen representing Display artifacts.
    /// </summary>
    public class DisplayBase : ScreenTD, IDisplay
    {
        private bool _isExpanded;
        
        /// <summary>
        /// Intitialisation.
        /// </summary>
        public DisplayBase(object instance, bool activationAndDeactivation = true)
        {
            Instance = instance;
            // Displays start expanded.
            _isExpanded = true;
            // When this is true, the wrapped instance becomes a dependent of this screen.
            if (activationAndDeactivation)
            {
                AddDependent(this.Instance);
            }
        }

        /// <summary>
        /// Display instance.
        /// </summary>
        public object Instance
        {
            get;
        }

        /// <summary>
        /// Display expanded status.
        /// </summary>
        public bool IsExpanded
        {
            [ExcludeFromCodeCoverage]
            get => _isExpanded;

            [ExcludeFromCodeCoverage]
            set => SetProperty(ref _isExpanded, value, () => IsExpanded);
        }
        
        /// <summary>Compare with other IDisplay</summary>
        public bool Equals(IDisplay other)
        {
            // A display without an instance never equals anything, not even itself.
            if (this.Instance == null || other == null)
            {
                return false;
            }

            return this.Instance.Equals(other.Instance);
        }

        /// <summary>Have an unique code</summary>
        public override int GetHashCode()
        {
            // The hash follows Instance, so it agrees with Equals. Without an instance it falls
            // back to the base hash.
            if (this.Instance == null)
            {
                return base.GetHashCode();
            }

            return this.Instance.GetHashCode();
        }

        /// <summary>Compare with other IDisplay casted from object</summary>
        public override bool Equals(object obj)
        {
            // Objects that are not IDisplay are never equal.
            var other = obj as IDisplay;
            return other != null && this.Equals(other);
        }
    }
}
