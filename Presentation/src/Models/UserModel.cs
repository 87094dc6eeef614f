using System.Threading.Tasks;
using Android.Content;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Models
{
    /// <summary>Staff log in against the staff replicated to this device.</summary>
    public class UserModel : BaseModel
    {
        private readonly TerminalRepository terminalRepository = new TerminalRepository();

        public UserModel(Context context, bool showErrors = true) : base(context, null, showErrors)
        {
        }

        public Staff UserGetById(string staffId)
        {
            return terminalRepository.GetStaff(staffId) ?? new UnknownStaff(staffId);
        }

        /// <summary>
        /// With the right password the staff becomes the terminal's and is remembered as logged in;
        /// otherwise the terminal keeps no staff and the user is told.
        /// </summary>
        public Task Login(string staffId, string password, bool loginFromInventory)
        {
            Staff staff = terminalRepository.GetStaff(staffId);
            Terminal terminal = AppData.TerminalGetCurrent(Context);
            if (staff == null || staff.Password != password)
            {
                terminal.Staff = new UnknownStaff();
                ShowDialog(Resource.String.UserModelUsernamePasswordInvalid);
                return Task.CompletedTask;
            }

            terminal.Staff = staff;
            PreferenceUtils.SetString(Context, PreferenceUtils.StaffLoggedIn, staff.Id);
            return Task.CompletedTask;
        }
    }
}
