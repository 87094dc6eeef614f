/*
 * Shows showcase overlays (hints) over a target view and keeps their state through HintService
 * backed by the local SQLite hint repository. Hints are keyed by the current terminal's staff
 * member and a hint type. ShowHint reads a hint through GetHint, shows the overlay only while
 * ShowCountLeft is positive, and then saves the hint. ClearHints and ResetHints act on the current
 * staff member's hints.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.Services.Pos.Hints;
using LSRetail.Omni.Domain.DataModel.Pos.Hints;
using Presentation.Utils;
using System;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Hints;
using Com.Github.Amlcurran.Showcaseview;
using Com.Github.Amlcurran.Showcaseview.Targets;

namespace Presentation.Models
{
    public class HintModel : BaseModel
    {
        HintService hintService;

        public HintModel(Context context, IRefreshListener refreshListener = null) : base(context, refreshListener)
        {
            hintService = new HintService(new HintRepository());
        }

        /// <summary>
        /// Returns true only when an overlay was built and shown. A failed lookup never throws out
        /// of this method, because GetHint falls back to a new Hint. The hint is saved right after
        /// the overlay is built, not when the user dismisses it.
        /// </summary>
        public bool ShowHint(Activity activity, Hint.HintTypes hintType, View targetView, int titleResource, int messageResource, bool showButtonLeft = false)
        {
            Hint hint = GetHint(hintType);
            if (hint.ShowCountLeft > 0) //show only if hint is valid
            {
                ShowcaseView.Builder builder = new ShowcaseView.Builder(activity);

                builder.SetTarget(new ViewTarget(targetView));
                builder.SetContentTitle(titleResource);
                builder.SetContentText(messageResource);
                builder.WithNewStyleShowcase();
                builder.SetStyle(Resource.Style.ShowcaseView);
                ShowcaseView showcaseView = builder.Build();

                // Moves the overlay's button to the bottom-left corner instead of its default
                // position.
                if (showButtonLeft)
                {
                    RelativeLayout.LayoutParams buttonLayoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    buttonLayoutParams.AddRule(LayoutRules.AlignParentBottom);
                    buttonLayoutParams.AddRule(LayoutRules.AlignParentLeft);
                    // Converts 12 density-independent pixels to pixels, and the int cast
                    // truncates. For example, density 2.0 gives 24 px, and 2.625 gives 31.5, which
                    // truncates to 31 px.
                    int margin = (int)(activity.Resources.DisplayMetrics.Density * 12);
                    buttonLayoutParams.SetMargins(margin, margin, margin, margin);
                    showcaseView.SetButtonPosition(buttonLayoutParams);
                }

                SaveHint(hint);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Any exception, including a missing current terminal or staff member, yields a new Hint
        /// instead of propagating.
        /// </summary>
        public Hint GetHint(Hint.HintTypes hintType)
        {
            Hint hint;
            try
            {
                hint = hintService.GetHint(AppData.TerminalGetCurrent(Context).Staff.Id, hintType);
            }
            catch (Exception)
            {
                hint = new Hint();
            }
            return hint;
        }

        /// <summary>
        /// Save errors are swallowed silently, so a failed save does not stop the hint from being
        /// shown.
        /// </summary>
        public void SaveHint(Hint hint)
        {
            try
            {
                hintService.SaveHint(hint, true);
            }
            catch (Exception)
            {
                //Save error - ignore and continue
            }
        }

        /// <summary>
        /// Unlike GetHint and SaveHint, failures here go through HandleUIException, which shows an
        /// alert when it can.
        /// </summary>
        public void ClearHints()
        {
            try
            {
                hintService.ClearHints(AppData.TerminalGetCurrent(Context).Staff.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }           
        }

        /// <summary>
        /// Failures are reported through HandleUIException, as in ClearHints.
        /// </summary>
        public void ResetHints()
        {
            try
            {
                hintService.ResetHints(AppData.TerminalGetCurrent(Context).Staff.Id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex);
            }
        }

    }
}
