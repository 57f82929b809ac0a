/*
 * Keeps the selected label string as Current and a tag-cloud provider built from a label type and
 * a start date. The provider is never changed in place. Changing From or LabelType replaces it
 * with a new instance and raises CloudItemsProvider so bound views take up the new one. A
 * LabelType change also resets Current to an empty string.
 */
using System;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Controls;

namespace Telbezo.Module.Administration
{
    public class CurrentClientLabelViewModel : ScreenOfCurrent<string>
    {
        private readonly ICmdQryEngine _qryEngine;
        private CloudItemsProviderForTags _cloudItemsProvider;
        /// <summary>
        /// Starts at 4; CurrentClientViewModel reports IsLabelTypeSubject as true only for 4.
        /// </summary>
        private int _labelType = 4;

        public CurrentClientLabelViewModel(ICmdQryEngine qryEngine)
        {
            _qryEngine = qryEngine;
            _cloudItemsProvider = new CloudItemsProviderForTags(_labelType, qryEngine);
        }

        public ICloudItemsProvider CloudItemsProvider => _cloudItemsProvider;

        public DateTime From
        {
            get
            {
                return _cloudItemsProvider.From;
            }
            set
            {
                // The comparison reads the provider's own From, so the date lives only in the
                // provider; the new one gets the current _labelType.
                if (_cloudItemsProvider.From != value)
                {
                    _cloudItemsProvider = new CloudItemsProviderForTags(_labelType, _qryEngine)
                    {
                        From = value
                    };

                    OnPropertyChanged(nameof(From));
                    OnPropertyChanged(nameof(CloudItemsProvider));
                }
            }
        }

        public int LabelType
        {
            get { return _labelType; }
            set
            {
                if (_labelType != value)
                {
                    _labelType = value;
                    // From is read before the provider is replaced, so the rebuilt provider keeps
                    // the old start date under the new label type.
                    var from = From;
                    _cloudItemsProvider = new CloudItemsProviderForTags(_labelType, _qryEngine)
                    {
                        From = from
                    };
                    OnPropertyChanged(nameof(LabelType));
                    OnPropertyChanged(nameof(CloudItemsProvider));
                    // Current is cleared after the notifications, so listeners to the label change
                    // already see the new provider.
                    Current = string.Empty;
                }
            }
        }
    }
}
