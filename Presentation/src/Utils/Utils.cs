/*
 * Groups the app's Android helpers: fixed default settings, key names for bundle extras,
 * preferences and broadcasts, and small static helpers for images, the device id, network state,
 * preferences, locale, decimal format, barcode formats and a page transition. Stored values go
 * through PreferenceUtils, which keeps them all in one private shared-preferences file.
 * LocaleUtils and DecimalUtils read and write their choice there, and DecimalUtils also caches it
 * in a static field. Image decoding and view inflation both catch a failure, force a garbage
 * collection and try once more before giving up.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using MelveDex.Engine.Domain.BarcodeReader;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Licence;
using Newtonsoft.Json;
using Xamarin.Android.Net;
using ZXing;
using Math = System.Math;
using DecimalFormat = LSRetail.Omni.Domain.DataModel.Base.Utils.DecimalUtils.DecimalFormat;

namespace Presentation.Utils
{
    namespace Utils
    {
        /// <summary>
        /// These are compile-time constants: C# copies a const value into each assembly that reads
        /// it, so changing one here needs those callers rebuilt as well.
        /// </summary>
        public class Settings
        {
            public const bool TrainingMode = false;
            public const bool ContinuousScanning = false;
            public const string StoreId = "S0001";
            public const string TerminalId = "P0032";
            public const int UpdateFrequency = 60;
            public const int BatchSize = 10000;
            public const bool FullReplication = true;
            public const int Timeout = 20;
        }

        /// <summary>
        /// Key names for Bundle and Intent extras. Each value equals its constant's name, so the
        /// keys stay distinct as long as the names do.
        /// </summary>
        public class BundleUtils
        {
            public const string NumpadMode = "NumpadMode";
            public const string NumpadOriginalAmount = "NumpadOriginalAmount";
            public const string NumpadDefaultAmount = "NumpadDefaultAmount";
            public const string NumpadTitle = "NumpadTitle";
            public const string NumpadPrompt = "NumpadPrompt";
            public const string NumpadMax = "NumpadMax";
            public const string NumpadResult = "NumpadResult";
            public const string NumpadCurrency = "NumpadCurrency";
            public const string NumpadNegative = "NumpadNegative";
            public const string RetailItemId = "RetailItemId";
            public const string RetailItemVariantId = "RetailItemVariantId";
            public const string VariantMode = "VariantMode";
            public const string RetailItemQty = "RetailItemQty";
            public const string RetailItemUomId = "RetailItemUomId";
            public const string SearchMode = "SearchMode";
            public const string RetailItemInventory = "RetailItemInventory";
            public const string RetailItemDescription = "RetailItemDescription";
            public const string RetailItem = "RetailItem";
            public const string SaleLineId = "SaleLineId";

            public const string ShowCoupons = "ShowCoupons";

            public const string LoyaltyContactPhoneNumber = "LoyaltyContactPhoneNumber";
            public const string LoyaltyContactCardId = "LoyaltyContactCardId";
            public const string LoyaltyContactTransaction = "LoyaltyContactTransaction";
            public const string ReturnByReceiptTransaction = "ReturnByReceiptTransaction";

            public const string HasInitialized = "HasInitialized";
            public const string TransactionId = "TransactionId";

            public const string LogType = "LogType";
            public const string Logoff = "Logoff";
            public const string DoLogin = "DoLogin";
            public const string StaffId = "StaffId";
            public const string Password = "Password";
        }

        public class ImageUtils
        {
            /// <summary>
            /// One lock shared by every DecodeImage call. Decodes therefore run one at a time
            /// across threads, including those started through DecodeImageAsync.
            /// </summary>
            private static object locker = new object();
            
            /// <summary>
            /// Releases the image a view shows, makes the view visible and leaves the LsGray colour
            /// resource in its place. Only a BitmapDrawable has its bitmap recycled; any other
            /// drawable is simply replaced by the final SetImageResource.
            /// </summary>
            public static void ClearImageView(ImageView image)
            {
                var d = image.Drawable as BitmapDrawable;
                image.DestroyDrawingCache();
                image.Visibility = ViewStates.Visible;

                if (d != null)
                {
                    if (d.Bitmap != null)
                    {
                        // Recycle frees the pixel memory at once, and drawing a recycled bitmap
                        // throws. This is only sound when no other view or cache still shows the
                        // same bitmap.
                        d.Bitmap.Recycle();
                    }
                    // Detaching the callback stops later invalidations of the drawable from
                    // reaching this view before the drawable is disposed.
                    d.SetCallback(null);
                    d.InvalidateSelf();
                    image.InvalidateDrawable(d);
                    d.Dispose();
                    image.SetImageDrawable(null);
                    image.Invalidate();
                }

                image.SetImageResource(Resource.Color.LsGray);
            }

            /// <summary>
            /// Null or empty input returns null without decoding. Any exception, such as malformed
            /// Base64, forces a garbage collection and retries once with tryAgain false. A second
            /// failure returns null, so callers must handle null in every case. The retry runs
            /// inside the lock, which works because a C# monitor lets the thread that holds it
            /// enter again.
            /// </summary>
            public static Bitmap DecodeImage(string decodeString, bool tryAgain = true)
            {
                lock (locker)
                {
                    try
                    {
                        if (!String.IsNullOrEmpty(decodeString))
                        {
                            byte[] bytes = Android.Util.Base64.Decode(decodeString, Base64Flags.Default);
                            // BitmapFactory returns null rather than throwing when the bytes are
                            // not an image it can read, so bad image data also yields null here.
                            return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                        }
                        return null;
                    }
                    catch (Exception)
                    {
                        System.GC.Collect();
                        if (tryAgain)
                        {
                            return DecodeImage(decodeString, false);
                        }
                        return null;
                    }
                }
            }

            /// <summary>
            /// Runs the same locked decode on a thread-pool thread, keeping the caller's thread
            /// free. Results, including the null cases, are those of DecodeImage.
            /// </summary>
            public static async Task<Bitmap> DecodeImageAsync(string decodeString)
            {
                return await Task.Run(() => DecodeImage(decodeString));
            }           
           
            /// <summary>
            /// Draws a bitmap masked to the largest circle centred in its bounds. The clamped
            /// shader paints the bitmap at its own pixel size from the canvas origin and repeats
            /// the edge pixels beyond it. The oval only chooses which part shows; the bitmap is not
            /// scaled to the bounds.
            /// </summary>
            public class CircleDrawable : Drawable
            {
                private Bitmap bmp;
                private BitmapShader bmpShader;
                private Paint paint;
                private RectF oval;

                public CircleDrawable(Bitmap bmp)
                {
                    this.bmp = bmp;
                    bmpShader = new BitmapShader(bmp, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
                    paint = new Paint { AntiAlias = true };
                    paint.SetShader(bmpShader);
                    oval = new RectF();
                }

                public override void Draw(Canvas canvas)
                {
                    canvas.DrawOval(oval, paint);
                }

                /// <summary>
                /// Fits a square whose side is min(width, height) and centres it along the longer
                /// side. Example: bounds of 200 by 100 give left = 50 and top = 0, so the oval runs
                /// from (50, 0) to (150, 100), a circle of diameter 100. Coordinates are measured
                /// from 0, not from bounds.Left or bounds.Top.
                /// </summary>
                protected override void OnBoundsChange(Rect bounds)
                {
                    base.OnBoundsChange(bounds);
                    int left = 0;
                    int top = 0;

                    if (bounds.Width() > bounds.Height())
                    {
                        left = (bounds.Width() - bounds.Height()) / 2;
                    }
                    else
                    {
                        top = (bounds.Height() - bounds.Width()) / 2;
                    }
                    oval.Set(left, top, (bounds.Width() - left), (bounds.Height() - top));
                }

                public override int IntrinsicWidth
                {
                    get { return bmp.Width; }
                }

                public override int IntrinsicHeight
                {
                    get { return bmp.Height; }
                }

                /// <summary>
                /// Alpha and colour-filter requests are ignored, so fades or tints set on this
                /// drawable have no effect. Opacity always reports Translucent.
                /// </summary>
                public override void SetAlpha(int alpha) { }

                public override int Opacity
                {
                    get { return (int)Format.Translucent; }
                }

                public override void SetColorFilter(ColorFilter cf) { }
            }

            /// <summary>
            /// With SrcAtop the colour is drawn only where the drawable already has pixels, keeping
            /// their alpha. An icon therefore keeps its shape but takes on the single colour.
            /// </summary>
            public static ColorFilter GetColorFilter(Color color)
            {
                return new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
            }
        }

        public class DeviceUtils
        {
            /// <summary>
            /// Builds "POS" + device id + "+" + terminal id, passes it through Encryption.Encrypt
            /// and keeps at most the first 80 characters. A 100-character result is cut to 80; a
            /// shorter one is returned whole.
            /// </summary>
            public static string GetUniqueId(Android.Content.ContentResolver contentResolver, string terminalId)
            {
                string id = Encryption.Encrypt("POS" + GetDeviceId(contentResolver) + "+" + terminalId);
                if (id.Length <= 80)
                {
                    return id;
                }
                return id.Substring(0, 80);
            }

            public static string GetDeviceId(ContentResolver contentResolver)
            {
                return Android.Provider.Settings.Secure.GetString(contentResolver, Android.Provider.Settings.Secure.AndroidId);
            }
        }

        public class AppUtils
        {
            /// <summary>
            /// GetPackageInfo throws when the package is not installed. Any exception, not only
            /// that one, is reported as false.
            /// </summary>
            public static bool IsPackageInstalled(string packagename, Context context)
            {
                var pm = context.PackageManager;

                try
                {
                    pm.GetPackageInfo(packagename, PackageInfoFlags.Activities);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }                
            }
        }

        public class LogUtils
        {            
            /// <summary>
            /// Writes to the Android system log at debug priority under one fixed tag; null or
            /// empty text is dropped. This does not go through Logger or its database.
            /// </summary>
            public static void Log(string text)
            {
				if (!string.IsNullOrEmpty(text))
                    Android.Util.Log.Debug("POS App Log", text);
            }
        }

        public class ViewUtils
        {
            /// <summary>
            /// attachToRoot is false, so root only supplies layout parameters and the caller must
            /// add the returned view itself. A first failure forces a garbage collection and
            /// retries once; a second failure is rethrown with its original stack trace.
            /// </summary>
            public static View Inflate(LayoutInflater inflater, int resourceId, ViewGroup root = null, bool tryAgain = true)
            {
                try
                {
                    return inflater.Inflate(resourceId, root, false);
                }
                catch (Exception)
                {
                    if (tryAgain)
                    {
                        System.GC.Collect();
                        return Inflate(inflater, resourceId, root, false);
                    }
                    throw;
                } 
            }
        }

        public class NetworkUtils
        {
            /// <summary>
            /// True only when an active network exists and its state is Connected.
            /// ActiveNetworkInfo is null when the device has no default network. Any exception,
            /// such as a missing network-state permission, gives false.
            /// </summary>
            public static bool NetworkIsOnline(Context context)
            {
                var online = false;
                try
                {
                    NetworkInfo networkInfo = ((ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
                    if (networkInfo != null && networkInfo.GetState() == NetworkInfo.State.Connected)
                    {
                        online = true; //connected, subject to actual connectivity
                    }
                }
                catch (Exception)
                {
					online = false;
                }

                return online;
            }
        }

        /// <summary>
        /// Every method opens the same private preferences file, so each key name holds a single
        /// value app-wide. Getters return the given default when a key is absent. Android throws
        /// ClassCastException when a key was stored as another type, for example GetInt on a key
        /// written by SetString. Setters commit synchronously, writing before they return, and
        /// ignore whether the commit succeeded.
        /// </summary>
        public class PreferenceUtils
        {
            const string myPrefs = "LsAndroidLibraryPrefs";
            public const string ContinuousScanning = "ContinuousScanning";
            public const string StoreId = "StoreId";
            public const string TerminalId = "TerminalId";
            public const string UpdateFrequency = "UpdateFrequency";
            public const string BatchSize = "BatchSize";
            public const string Url = "Url";
            public const string Timeout = "Timeout";
            public const string SettingsAreShown = "SettingsAreShown";
            public const string LastReplication = "LastReplication";
            public const string FullReplicationDone = "FullReplicationDone";
            public const string LogLevelDisplay = "LogLevelDisplay";
            public const string LogLevelLog = "LogLevelLog";
            public const string StaffLoggedIn = "StaffLoggedIn";
            public const string SytaRenFontPath = "SytaRenFontPath";
            /// <summary>
            /// LocaleUtils keeps the chosen language code here; an absent or empty value counts as
            /// not set.
            /// </summary>
            public const string SavedLocale = "SavedLocale";
            public const string DecimalFormat = "DecimalFormat";
            public const string LastEftTransactionId = "LastEftTransactionId";
            public const string SelectedExternalAccessory = "SelectedExternalAccessory";
            public const string PrinterBluetoothAddress = "PrinterBluetoothAddress";
            public const string PrinterPrintWidth = "PrinterPrintWidth";
            public const string SelectedPrinter = "SelectedPrinter";
            public const string PrinterPrintReceiptsWithTransactionReceipt = "PrinterPrintReceiptsWithTransactionReceipt";
            public const string UseLandscape = "UseLandscape";

            public static bool GetBool(Context context, string key, bool defaultValue = false)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return settings.GetBoolean(key, defaultValue);
            }

            public static void SetBool(Context context, string key, bool value)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutBoolean(key, value);
                editor.Commit();
            }

            public static string GetString(Context context, string key, string defaultValue = "")
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return settings.GetString(key, defaultValue);
            }

            public static void SetString(Context context, string key, string value)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutString(key, value);
                editor.Commit();
            }

            public static int GetInt(Context context, string key, int defaultValue = 0)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return settings.GetInt(key, defaultValue);
            }

            public static void SetInt(Context context, string key, int value)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutInt(key, value);
                editor.Commit();
            }

            public static long GetLong(Context context, string key, long defaultValue = 0)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                return settings.GetLong(key, defaultValue);
            }

            public static void SetLong(Context context, string key, long value)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutLong(key, value);
                editor.Commit();
            }

            public static void Remove(Context context, string key)
            {
                ISharedPreferences settings = context.GetSharedPreferences(myPrefs, FileCreationMode.Private);
                var editor = settings.Edit();
                editor.Remove(key);
                editor.Commit();
            }
        }

        public class ViewPagerUtils
        {
            /// <summary>
            /// A zoom-out transition for a ViewPager. The position is the page's offset from the
            /// centre in page widths: 0 when centred, and -1 or 1 when one page away.
            /// </summary>
            public class ZoomOutPageTransformer : Java.Lang.Object, ViewPager.IPageTransformer
            {
                private const float MIN_SCALE = 0.85f;
                private const float MIN_ALPHA = 0.5f;
                public void TransformPage(View page, float position)
                {
                    var pageWidth = page.Width;
                    var pageHeight = page.Height;

                    if (position < -1)
                    { // [-Infinity,-1)
                        // This page is way off-screen to the left.
                        page.Alpha = 0;
                    }
                    else if (position <= 1)
                    { // [-1,1]

                        // Modify the default slide transition to shrink the page as well
                        float scaleFactor = Math.Max(MIN_SCALE, 1 - Math.Abs(position));
                        // The margins are the space freed by shrinking. Example: position 0.5
                        // gives scaleFactor max(0.85, 0.5) = 0.85, so each margin is 7.5% of the
                        // page's height or width.
                        float vertMargin = pageHeight * (1 - scaleFactor) / 2;
                        float horzMargin = pageWidth * (1 - scaleFactor) / 2;
                        // The shift mirrors by side: left of centre it is horzMargin - vertMargin
                        // / 2, and right of centre it is the negation. Example: a 1000 by 2000
                        // page at 0.5 has horzMargin 75 and vertMargin 150, so TranslationX = -75
                        // + 75 = 0.
                        if (position < 0)
                        {
                            page.TranslationX = horzMargin - vertMargin / 2;
                        }
                        else
                        {
                            page.TranslationX = -horzMargin + vertMargin / 2;
                        }

                        // Scale the page down (between MIN_SCALE and 1)
                        page.ScaleX = scaleFactor;
                        // Scale stops at MIN_SCALE once |position| reaches 0.15. Alpha then maps
                        // scale 0.85..1 onto 0.5..1: position 0.1 gives scale 0.9 and alpha 0.5 +
                        // 0.05 / 0.15 * 0.5, about 0.67.
                        page.ScaleY = scaleFactor;

                        // Fade the page relative to its size.
                        page.Alpha = MIN_ALPHA +
                                (scaleFactor - MIN_SCALE) /
                                (1 - MIN_SCALE) * (1 - MIN_ALPHA);
                    }
                    else
                    { // (1,+Infinity]
                      // This page is way off-screen to the right.
                        page.Alpha = 0;
                    }
                }
            }
        }

        public class BroadcastUtils
        {
            /// <summary>
            /// Action names this app sends through SendBroadcast. ConnectivityChanged is Android's
            /// own connectivity action string.
            /// </summary>
            public const string NetworkStatusChanged = "Com.Lsretail.Omni.Pos.NetworkStatusChanged";
            public const string TransactionUpdated  = "Com.Lsretail.Omni.Pos.TransactionUpdated";
            public const string RetailItemAddedToTransaction = "Com.Lsretail.Omni.Pos.RetailItemAddedToTransaction";
            public const string Logoff = "Com.Lsretail.Omni.Pos.Logoff";
            public const string Motorola_TC55_Scanner = "LSRetail.Moto.TC55";
            public const string ConnectivityChanged = "android.net.conn.CONNECTIVITY_CHANGE";


            /// <summary>
            /// Builds a new array holding all six actions on each access, so a caller can change
            /// its copy without affecting anyone else.
            /// </summary>
            public static string[] BroadcastActions
            {
                get
                {
                    return new string[] {
                        NetworkStatusChanged,
                        TransactionUpdated,
                        RetailItemAddedToTransaction,
                        Logoff,
                        Motorola_TC55_Scanner,
                        ConnectivityChanged
                        };
                }
            }

            /// <summary>
            /// Sends an implicit broadcast that carries only the action, with no extras or target
            /// package. Every receiver registered for that action gets it.
            /// </summary>
            public static void SendBroadcast(Context context, string action)
            {
                var intent = new Intent();
                intent.SetAction(action);
                context.SendBroadcast(intent);
            }
        }

        public class DecimalUtils
        {
            /// <summary>
            /// The cache starts as the enum's default value and is filled by the first
            /// GetDecimalFormat call.
            /// </summary>
            static DecimalFormat decimalFormat;
            /// <summary>
            /// While the cache equals Unknown, the stored integer is read; if that is also Unknown,
            /// EnglishUS is saved and cached. After that the cache is returned without reading
            /// preferences, so only SetDecimalFormat changes what later calls see.
            /// </summary>
            public static DecimalFormat GetDecimalFormat(Context context)
            {
                if (decimalFormat == DecimalFormat.Unknown)
                {
                    decimalFormat = (DecimalFormat)PreferenceUtils.GetInt(context, PreferenceUtils.DecimalFormat);
                    if (decimalFormat == DecimalFormat.Unknown)
                    {
                        SetDecimalFormat(context, DecimalFormat.EnglishUS);
                    }
                }
                return decimalFormat;
            }

            /// <summary>
            /// Updates the cache and the stored preference together, so the two stay in step.
            /// </summary>
            public static void SetDecimalFormat(Context context, DecimalFormat newDecimalFormat)
            {
                decimalFormat = newDecimalFormat;
                PreferenceUtils.SetInt(context, PreferenceUtils.DecimalFormat, (int)decimalFormat);
            }
        }

        public class LocaleUtils
        {
            public class Language
            {
                public string Code { get; set; }
                public string Name { get; set; }
            }

            /// <summary>
            /// The list is built on first read with four entries. The setter can replace it;
            /// setting null brings back the built-in list on the next read.
            /// </summary>
            static List<Language> supportedLanguages;
            public static List<Language> SupportedLanguages
            {
                get 
                { 
                    if (supportedLanguages == null)
                    {
                        supportedLanguages = new List<Language>();
                        supportedLanguages.Add(new Language{ Code = "en", Name = "English"});
                        supportedLanguages.Add(new Language{ Code = "cs", Name = "Čeština"});
                        supportedLanguages.Add(new Language{ Code = "de", Name = "Deutsch"});
                        supportedLanguages.Add(new Language{ Code = "pl", Name = "Polnisch"});
					}
					return supportedLanguages;
                }
                set
                {
                    supportedLanguages = value;
                }
            }

            /// <summary>
            /// Returns the first entry, which is English with the built-in list. An empty
            /// replacement list makes this throw ArgumentOutOfRangeException.
            /// </summary>
            public static Language DefaultLanguage
            {
                get { return SupportedLanguages[0]; }
            }

            /// <summary>
            /// Uses the saved language or, when none is saved, the current default locale's
            /// language, then applies it through SetLocale, which also saves it. After the first
            /// call IsLanguageSet returns true even if no language was ever chosen.
            /// </summary>
            public static void OnCreate(Context context)
            {
                string lang = GetPersistedData(context, Java.Util.Locale.Default.Language);
                SetLocale(context, lang);
            }

            public static void OnCreate(Context context, string defaultLanguage)
            {
                string lang = GetPersistedData(context, defaultLanguage);
                SetLocale(context, lang);
            }

            public static bool IsLanguageSet(Context context)
            {
                return !string.IsNullOrEmpty(PreferenceUtils.GetString(context, PreferenceUtils.SavedLocale, string.Empty));                
            }

            /// <summary>
            /// Only reads; unlike OnCreate, it neither saves nor applies the language.
            /// </summary>
            public static string GetLanguage(Context context)
            {
                return GetPersistedData(context, Java.Util.Locale.Default.Language);
            }

            public static void SetLocale(Context context, string language)
            {
                Persist(context, language);
                UpdateResources(context, language);                
            }

            /// <summary>
            /// Removes only the saved value. The locale already applied stays in force until
            /// SetLocale or OnCreate runs again.
            /// </summary>
            public static void ClearLocale(Context context)
            {
                PreferenceUtils.Remove(context, PreferenceUtils.SavedLocale);
            }

            static string GetPersistedData(Context context, string defaultLanguage)
            {
                return PreferenceUtils.GetString(context, PreferenceUtils.SavedLocale, defaultLanguage);
            }

            static void Persist(Context context, string language)
            {
                PreferenceUtils.SetString(context, PreferenceUtils.SavedLocale, language);
            }

            /// <summary>
            /// Sets the process-wide Java default locale and this context's resource configuration.
            /// Strings loaded from these resources afterwards use the new language, while text
            /// already shown in views does not change by itself.
            /// </summary>
            static void UpdateResources(Context context, string language)
            {
                var locale = new Java.Util.Locale(language);
                Java.Util.Locale.Default = locale;

                Resources resources = context.Resources;
                Configuration config = resources.Configuration;
                config.Locale = locale;
                resources.UpdateConfiguration(config, resources.DisplayMetrics);
            }
        }

        public class CameraBarcodeScannerUtils
        {
            public static List<BarcodeFormat> GetSupportedBarcodeFormats()
            {
                var barcodeFormats = new List<BarcodeFormat>();

                barcodeFormats.Add(BarcodeFormat.EAN_8);
                barcodeFormats.Add(BarcodeFormat.EAN_13);
                barcodeFormats.Add(BarcodeFormat.CODE_39);
                barcodeFormats.Add(BarcodeFormat.CODE_93);
                barcodeFormats.Add(BarcodeFormat.CODE_128);
                barcodeFormats.Add(BarcodeFormat.QR_CODE);

                return barcodeFormats;
            }

            /// <summary>
            /// Only QR_CODE maps to QRCode; every other format, including those outside the
            /// supported list, maps to Barcode.
            /// </summary>
            public static BarcodeType BarcodeFormatToBarcodeType(BarcodeFormat barcodeFormat)
            {
                if (barcodeFormat == BarcodeFormat.QR_CODE)
                {
                    return BarcodeType.QRCode;
                }

                return BarcodeType.Barcode;
            }
        }

        public class MotorolaUtils
        {
            public const string BarcodeTypeQrCode = "LABEL-TYPE-QRCODE";
            public const string BarcodeTypeUpca = "LABEL-TYPE-UPCA";
            public const string BarcodeTypeEan13 = "LABEL-TYPE-EAN13";
            public const string BarcodeTypeUpce0 = "LABEL-TYPE-UPCE0";
            public const string BarcodeTypeEan128 = "LABEL-TYPE-EAN128";
        }
    }
}
