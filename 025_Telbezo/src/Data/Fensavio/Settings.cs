/*
 * Two settings records carry a Date; each record's Clean strips the time of day from that Date,
 * and each reports itself as never empty. Each record's static DoInfo ties the type to a Settings
 * entry under its own key string.
 */
using System.Diagnostics;
using System.Web;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Fensavio
{
    public sealed partial class SettingsLeistungFrom : IDataObject, IDataObjectIsEmpty, IWithClean
    {
        

        #region Methods
        void IWithClean.Clean()
        {
            // Keeping only the date part makes two values from the same day compare equal after
            // cleaning.
            Date = Date.Date;
        }

        bool IDataObjectIsEmpty.IsEmpty()
        {
           

            // Always returns false, so the record is treated as holding content even when its
            // fields are at defaults.
            return false;
        }
        #endregion

        public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Settings, "FensavioConnectViewModel_Leistung_From");
    }

    public sealed partial class SettingsLeistungFrom40 : IDataObject, IDataObjectIsEmpty, IWithClean
    {


        #region Methods
        void IWithClean.Clean()
        {
            // Same date-only truncation as in SettingsLeistungFrom, for example 14:30 on a day
            // becomes midnight of that day.
            Date = Date.Date;
        }

        bool IDataObjectIsEmpty.IsEmpty()
        {


            return false;
        }
        #endregion

        /// <summary>
        /// Uses a key distinct from SettingsLeistungFrom, so both records are stored separately.
        /// </summary>
        public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Settings, "FensavioConnectViewModel_Leistung_From40");
    }
}
