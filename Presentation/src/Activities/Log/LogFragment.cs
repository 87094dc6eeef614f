/*
 * Shows one category of log entries, server or application, and lets the user export them by
 * email. The category comes from the "LogType" argument that the pager sets. The display level
 * comes from the "LogLevelDisplay" preference. LoadLogs passes both to LogService whenever the
 * fragment resumes or the level changes. The options menu sends the logs as a text file, sends
 * them together with a copy of the database, or opens a popup that stores a new level, refreshes
 * the menu title and reloads. Exports write into the app's external files directory and share the
 * files through a FileProvider in an email chooser.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Log;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.Services.Pos.Log;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PreferenceUtils = Presentation.Utils.Utils.PreferenceUtils;
using ViewUtils = Presentation.Utils.Utils.ViewUtils;

namespace Presentation.Activities.Log
{
	using Log = LSRetail.Omni.Domain.DataModel.Pos.Log.Log;

	public class LogFragment : PosFragment, Android.Support.V7.Widget.PopupMenu.IOnMenuItemClickListener
	{
		private LogService logService;
		private LogAdapter adapter;
		/// <summary>
		/// Holds the last list that was loaded. SaveTextLogs writes from this list, so an export
		/// matches what is on screen.
		/// </summary>
		private List<Log> logs;
		private Android.Support.V7.Widget.RecyclerView recyclerView;
		private LogType logType;
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			logService = new LogService(new LogRepository());
			HasOptionsMenu = true;

			var v = ViewUtils.Inflate(inflater, Resource.Layout.fragment_log, null, true);

			// Falls back to Server when no "LogType" argument is present.
			if (Arguments != null && Arguments.ContainsKey("LogType"))
				logType = (LogType)Arguments.GetInt("LogType");
			else
				logType = LogType.Server;

			recyclerView = v.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.rvLog);
			recyclerView.SetLayoutManager(new Android.Support.V7.Widget.LinearLayoutManager(Activity));
			recyclerView.HasFixedSize = true;
			recyclerView.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.post_spacing_medium)));
			adapter = new LogAdapter(LogClickedListener);

			recyclerView.SetAdapter(adapter);
			return v;
		}

		/// <summary>
		/// Reloading on every resume picks up entries written while the fragment was in the
		/// background.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			LoadLogs();
		}

		/// <summary>
		/// Any exception from the query or the binding is caught here and shown as the no-logs
		/// message, because an async void method cannot pass failures to a caller.
		/// </summary>
		public async void LoadLogs()
		{
			try
			{
				// Uses Debug when the preference has never been set; OnCreateOptionsMenu uses the
				// same key and default.
				var logLevelDisplay = (LogLevel)PreferenceUtils.GetInt(Activity, "LogLevelDisplay", (int)LogLevel.Debug);
				logs = await logService.GetAsync(logLevelDisplay, logType);
				adapter.SetItems(logs);
			}
			catch (System.Exception)
			{
				await new AsyncDialog(Activity).SetMessage(Resource.String.LogNoLogs).SetPositiveButton(Resource.String.DialogButtonOk).Show();
			}
		}

		private async void LogClickedListener(Log log)
		{
			// The dialog body is the message, a blank line, then the stack trace.
			await new AsyncDialog(Activity).SetTitle(log.TimeStamp.ToString("F")).SetMessage(log.Message + System.Environment.NewLine + System.Environment.NewLine + log.Stacktrace).SetPositiveButton(Resource.String.DialogButtonOk).Show();
		}

		/// <summary>
		/// Rebuilds android_logs.txt from the logs field. The old file is deleted first because the
		/// StreamWriter opens in append mode and would otherwise add to previous content. Each
		/// entry is written as: timestamp, message and a blank line; then the stack trace, if any;
		/// then a dashed separator.
		/// </summary>
		private void SaveTextLogs()
		{
			var dir = Activity.GetExternalFilesDir(null).Path;
			string file = Path.Combine(dir, "android_logs.txt");

			if (System.IO.File.Exists(file))
				System.IO.File.Delete(file);

			using (StreamWriter fileStream = new StreamWriter(file, true))
			{
				var sb = new StringBuilder();
				foreach (var log in logs)
				{
					sb.Append(log.TimeStamp.ToString("F") + System.Environment.NewLine + log.Message + System.Environment.NewLine + System.Environment.NewLine);
					if (!string.IsNullOrEmpty(log.Stacktrace))
						sb.Append(log.Stacktrace + System.Environment.NewLine +System.Environment.NewLine + System.Environment.NewLine);
					sb.Append("------------------------------------------------------"+ System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine);
				}

				fileStream.Write(sb.ToString());
			}
		}

		/// <summary>
		/// Attaches the text log and the database copy. Both files must already exist, so
		/// SaveTextLogs and CopyDatabase have to run first, as SendLogsAndDatabase does. The file
		/// names must match the ones those methods write.
		/// </summary>
		private void SendEmailAndDatabase()
		{
			string dbFile = Path.Combine(Activity.GetExternalFilesDir(null).Path, "MelriVikMobilePos.db3");
			string logsFile = Path.Combine(Activity.GetExternalFilesDir(null).Path, "android_logs.txt");

			var emailIntent = new Intent(Intent.ActionSendMultiple);
			Java.IO.File fileOut = new Java.IO.File(dbFile);
			// GetUriForFile throws if the authority or the file's directory is not configured for
			// the FileProvider. SendLogsAndDatabase then catches that as a send failure.
			var contentUri = Android.Support.V4.Content.FileProvider.GetUriForFile(Activity, "com.melrivik", fileOut);
			var logsUri = Android.Support.V4.Content.FileProvider.GetUriForFile(Activity, "com.melrivik", new Java.IO.File(logsFile));
			emailIntent.PutExtra(Intent.ExtraSubject, "Logger");
			emailIntent.PutParcelableArrayListExtra(Intent.ExtraStream, new List<IParcelable> { logsUri, contentUri });
			// The message/rfc822 type limits the chooser to email-capable apps.
			emailIntent.SetType("message/rfc822");
			var chooserIntent = Intent.CreateChooser(emailIntent, "Send mail...");
			// Without the read grant, the app that receives the content URIs could not open the
			// attachments.
			chooserIntent.SetFlags(ActivityFlags.GrantReadUriPermission);
			Activity.StartActivity(chooserIntent);
		}

		/// <summary>
		/// Shares only the text log, as a single stream through ActionSend.
		/// </summary>
		private void SendEmail()
		{
			string logsFile = Path.Combine(Activity.GetExternalFilesDir(null).Path, "android_logs.txt");

			var emailIntent = new Intent(Intent.ActionSend);
			Java.IO.File fileOut = new Java.IO.File(logsFile);
			fileOut.SetReadable(true, false);
			var contentUri = Android.Support.V4.Content.FileProvider.GetUriForFile(Activity, "com.melrivik", fileOut);

			emailIntent.PutExtra(Intent.ExtraSubject, "Logger");
			emailIntent.PutExtra(Intent.ExtraStream, contentUri);
			emailIntent.SetType("message/rfc822");
			var chooserIntent = Intent.CreateChooser(emailIntent, "Send mail...");
			chooserIntent.SetFlags(ActivityFlags.GrantReadUriPermission);
			Activity.StartActivity(chooserIntent);
		}

		/// <summary>
		/// Copies the live database file into the external files directory under the name
		/// SendEmailAndDatabase attaches. Nothing is copied when that directory is not writable or
		/// the source file does not exist.
		/// </summary>
		private void CopyDatabase()
		{
			var file = Activity.GetExternalFilesDir(null);
			if (file.CanWrite())
			{
				string backupDBName = "MelriVikMobilePos.db3";
				string currentDB = SqliteHelper.DatabaseFilePath;

				var dbInUse = new Java.IO.File(currentDB);
				var dbBackup = new Java.IO.File(file, backupDBName);

				if (dbBackup.Exists())
					dbBackup.Delete();

				if (dbInUse.Exists())
				{
					var src = new Java.IO.FileInputStream(dbInUse).Channel;
					var dst = new Java.IO.FileOutputStream(dbBackup).Channel;
					try
					{
						// Copies src.Size() bytes starting at position 0 in one call. The finally
						// block closes both channels even if the transfer throws.
						dst.TransferFrom(src, 0, src.Size());
					}
					finally
					{
						src.Close();
						dst.Close();
					}
				}
			}
		}

		/// <summary>
		/// Writing must come before sending, because SendEmail attaches the file SaveTextLogs
		/// produces. Any failure in either step shows the cannot-send dialog.
		/// </summary>
		public async void SendLogs()
		{
			try
			{
				SaveTextLogs();
				SendEmail();
			}
			catch (System.Exception)
			{
				await new AsyncDialog(Activity).SetMessage(Resource.String.LogCannotSend).SetPositiveButton(Resource.String.DialogButtonOk).Show();
			}
		}

		/// <summary>
		/// Order matters: the text file and the database copy must both be on disk before the email
		/// intent refers to them.
		/// </summary>
		public async void SendLogsAndDatabase()
		{
			try
			{
				SaveTextLogs();
				CopyDatabase();
				SendEmailAndDatabase();
			}
			catch (System.Exception)
			{
				await new AsyncDialog(Activity).SetMessage(Resource.String.LogCannotSend).SetPositiveButton(Resource.String.DialogButtonOk).Show();
			}
		}

		/// <summary>
		/// Sets the display-level item's title to the label of the stored level. Any value other
		/// than Warning or Error shows the Debug label.
		/// </summary>
		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);
			inflater.Inflate(Resource.Menu.menu_send_file, menu);
			inflater.Inflate(Resource.Menu.menu_log_display, menu);

			var logLevelDisplay = (LogLevel)PreferenceUtils.GetInt(Activity, "LogLevelDisplay", (int)LogLevel.Debug);
			var logLevelDisplayLocal = GetString(Resource.String.LogLevelDebugOption);
			if (logLevelDisplay == LogLevel.Warning)
				logLevelDisplayLocal = GetString(Resource.String.LogLevelWarningOption);
			else if (logLevelDisplay == LogLevel.Error)
				logLevelDisplayLocal = GetString(Resource.String.LogLevelErrorOption);

			menu.FindItem(Resource.Id.menu_log_display).SetTitle(logLevelDisplayLocal);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.action_send_file:
					SendLogs();
					return true;
				case Resource.Id.action_send_db:
					SendLogsAndDatabase();
					return true;
				case Resource.Id.menu_log_display:

					// The popup is anchored to the view of the display-level menu item. Its
					// entries are added by string resource, and OnMenuItemClick matches them back
					// by their text.
					Android.Support.V7.Widget.PopupMenu menu = new Android.Support.V7.Widget.PopupMenu(Activity, Activity.FindViewById(Resource.Id.menu_log_display), (int)GravityFlags.Right);
					menu.SetOnMenuItemClickListener(this);
					menu.Menu.Add(Resource.String.LogLevelWarningOption);
					menu.Menu.Add(Resource.String.LogLevelErrorOption);
					menu.Menu.Add(Resource.String.LogLevelDebugOption);
					menu.Show();
					break;
			}


			// The two send actions return true at once. The display-level case reaches the base
			// handler after showing the popup.
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// Maps the chosen title back to a level by comparing it with the localised option strings,
		/// and any text that does not match becomes Debug. For example, picking the Error option
		/// stores (int)LogLevel.Error.
		/// </summary>
		public bool OnMenuItemClick(IMenuItem item)
		{
			string logLevelSelected = item.ToString();
			LogLevel logLevel = LogLevel.Debug;

			if (logLevelSelected == GetString(Resource.String.LogLevelWarningOption))
				logLevel = LogLevel.Warning;
			else if (logLevelSelected == GetString(Resource.String.LogLevelErrorOption))
				logLevel = LogLevel.Error;
			
			// Stores the level. The options menu is then invalidated so OnCreateOptionsMenu runs
			// again and shows the new title before the list reloads with the new level.
			PreferenceUtils.SetInt(Activity, "LogLevelDisplay", (int)logLevel);
			
			((PosActivity)Activity).InvalidateOptionsMenu();
			LoadLogs();

			return true;
		}
	}
}
