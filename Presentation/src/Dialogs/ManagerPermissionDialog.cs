/*
 * Asks for a manager's staff id and password and reports Ok only when that staff member holds the
 * requested permission. Show first awaits the base dialog, then loads the staff by id, checks the
 * password, and checks the permission against the staff logged in on the current terminal. Each
 * failure shows its own message dialog and ends as Cancel, so callers only need to test for Ok.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Models;
using Presentation.Utils;

namespace Presentation.Dialogs
{
    /// <summary>
    /// Asks for a manager's staff id and password, and ends as Ok only when they belong to a staff
    /// member who has the permission asked for (for a limit: a higher one than the logged-in staff's).
    /// </summary>
    public class ManagerPermissionDialog : AsyncDialog
    {
        /// <summary>
        /// Chooses which rule HasPermission applies.
        /// </summary>
        private readonly PermissionEntry permission;
        private readonly EditText staffId;
        private readonly EditText password;

        public ManagerPermissionDialog(Context context, PermissionEntry permission) : base(context)
        {
            this.permission = permission;
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.ManagerPermissionDialog, null);
            staffId = view.FindViewById<EditText>(Resource.Id.managerStaffId);
            password = view.FindViewById<EditText>(Resource.Id.managerPassword);
            SetTitle(Resource.String.ManagerPermissionTitle);
            SetView(view);
            SetPositiveButton(Resource.String.ok);
            SetNegativeButton(Resource.String.cancel);
        }

        public override async Task<PosDialogResult> Show()
        {
            // Any result other than Ok from the base dialog is reported as Cancel.
            if (await base.Show() != PosDialogResult.Ok)
                return PosDialogResult.Cancel;

            // UserGetById returns an UnknownStaff for an id it cannot find, so manager is never
            // null here.
            Staff manager = new UserModel(Context).UserGetById(staffId.Text);
            // A staff record without a password is refused even when the typed password is empty.
            if (manager.Password == null || manager.Password != password.Text)
            {
                await new AsyncDialog(Context).SetMessage(Resource.String.UserModelUsernamePasswordInvalid).SetPositiveButton(Resource.String.ok).Show();
                return PosDialogResult.Cancel;
            }
            // Limit checks compare against the staff currently logged in on the terminal.
            if (!HasPermission(manager, AppData.TerminalGetCurrent(Context).Staff))
            {
                await new AsyncDialog(Context).SetMessage(Resource.String.UserModelUsernameNotManager).SetPositiveButton(Resource.String.ok).Show();
                return PosDialogResult.Cancel;
            }
            return PosDialogResult.Ok;
        }

        private bool HasPermission(Staff manager, Staff staff)
        {
            switch (permission)
            {
                case PermissionEntry.PosFunctionTransButtonVoidLine:
                    return manager.CanVoidLine();
                case PermissionEntry.PosFunctionTransButtonReturnLine:
                    return manager.CanReturnInTransaction();
                case PermissionEntry.PosFunctionMgrButtonVoidTransact:
                    return manager.CanVoidTransaction();
                case PermissionEntry.PosFunctionMgrButtonSuspendTransact:
                    return manager.CanSuspendTransaction();
                case PermissionEntry.MaxTotalDiscountPerecent:
                    // Strictly higher: a manager with a 10 percent limit cannot approve for staff
                    // who already have 10 percent.
                    return manager.MaxTotalDiscountPercent() > staff.MaxTotalDiscountPercent();
                case PermissionEntry.LineDiscountPercentageLimit:
                    return manager.MaxDiscountToGivePercent() > staff.MaxDiscountToGivePercent();
                case PermissionEntry.PriceChange:
                    // Only an unlimited price override counts; any limited permission is refused.
                    return manager.CanPriceOverride() == PriceOverridePermission.NoLimit;
                case PermissionEntry.AddPayment:
                    return manager.CanAddPayment();
                case PermissionEntry.RuntypePOSFunctions:
                    return manager.CanPrintXYZReports();
                case PermissionEntry.TenderDeclaration:
                    return manager.CanTenderDecleration();
                case PermissionEntry.FloatingDeclaration:
                    return manager.CanFloatingDecleration();
                default:
                    // Any permission not listed here is always refused.
                    return false;
            }
        }
    }
}
