/*
 * Keeps, for each staff member and hint type, how many more times the hint is shown, one row per
 * pair keyed by the staff id and the hint type's number.
 */
using System;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Pos.Hints;
using LSRetail.Omni.Domain.Services.Pos.Hints;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Hints
{
    public class HintRepository : IHintRepository
    {
        /// <summary>
        /// Returns null when no row exists for the pair, so callers can tell a hint never set apart
        /// from one with zero showings left.
        /// </summary>
        public Hint Get(string staffId, Hint.HintTypes hintType)
        {
            HintRecord row = SqliteHelper.Connection.Find<HintRecord>(HintRecord.MakeRowKey(staffId, (int)hintType));
            return row == null ? null : new Hint { StaffId = staffId, HintType = hintType, ShowCountLeft = row.ShowCountLeft };
        }

        public void Save(Hint hint)
        {
            SqliteHelper.Connection.InsertOrReplace(new HintRecord
            {
                RowKey = HintRecord.MakeRowKey(hint.StaffId, (int)hint.HintType),
                StaffId = hint.StaffId,
                HintType = (int)hint.HintType,
                ShowCountLeft = hint.ShowCountLeft
            });
        }

        /// <summary>
        /// Writes one row for every value of the hint type enum, replacing any count saved before,
        /// so all of the staff member's hints end up with the same count.
        /// </summary>
        public void SetAll(string staffId, int showCountLeft)
        {
            foreach (Hint.HintTypes hintType in Enum.GetValues(typeof(Hint.HintTypes)))
                Save(new Hint { StaffId = staffId, HintType = hintType, ShowCountLeft = showCountLeft });
        }
    }
}
