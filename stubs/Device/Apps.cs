// The other apps on the phone that the app hands work to: a mail app that takes shared files.
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Device
{
    public static class DeviceEvents
    {
        /// <summary>What the phone's own apps and devices did, for the host to print.</summary>
        public static List<string> Lines { get; } = new List<string>();

        public static void Add(string line)
        {
            lock (Lines) Lines.Add(line);
        }
    }

    /// <summary>The mail app: takes shared files (ACTION_SEND, ACTION_SEND_MULTIPLE), keeps a copy of each in the device's shared folder.</summary>
    [IntentFilter(new[] { Intent.ActionSend, Intent.ActionSendMultiple })]
    public class MailApp : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            string folder = DeviceState.DataDir + "-shared";
            Directory.CreateDirectory(folder);
            if (Intent.Action == Intent.ActionSendMultiple)
                foreach (IParcelable stream in Intent.GetParcelableArrayListExtra(Intent.ExtraStream))
                    Keep(folder, (Android.Net.Uri)stream);
            else
                Keep(folder, (Android.Net.Uri)Intent.GetParcelableExtra(Intent.ExtraStream));
            Finish();
        }

        private void Keep(string folder, Android.Net.Uri stream)
        {
            string copy = Path.GetFullPath(Path.Combine(folder, Path.GetFileName(stream.Path)));
            using (Stream source = ContentResolver.OpenInputStream(stream))
            using (FileStream target = File.Create(copy))
                source.CopyTo(target);
            DeviceEvents.Add("mail app: \"" + Intent.GetStringExtra(Intent.ExtraSubject) + "\" with " + Path.GetFileName(copy) +
                             " (" + new FileInfo(copy).Length + " bytes), saved as " + copy);
        }
    }
}
