/*
 * Hosts the Xamarin.Forms app on Android. OnCreate starts the plugins, computes screen sizes, font
 * sizes and layout scale factors into static App properties, then loads App and subscribes to an
 * update message that installs an APK through a PackageInstaller session. The result of that
 * install comes back to this same activity as a new intent whose action OnNewIntent checks.
 * OnActivityResult sends the results of sign-in, photo, crop and camera or picker activities to
 * their handlers, or completes the shared PickImageTaskCompletionSource. The activity also
 * forwards permission results, routes back presses through the popup plugin and hides CurrentFocus
 * while a touch is being dispatched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ModernHttpClient;
using Plugin.CurrentActivity;
using Android.Util;
using Lottie.Forms.Droid;
using CallaLio.UtilityClasses;
using Plugin.Permissions;
using Firebase;
using System.Threading.Tasks;
using Android.Graphics;
using CallaLio.Droid.UtilityClasses;
using RoundedBoxView.Forms.Plugin.Droid;
using System.IO;
using Xamarin.Essentials;
using Android.Gms.Common.Apis;
using Android.Gms.Common;

namespace CallaLio.Droid
{
    [Activity(Label = "CallaLio", LaunchMode = LaunchMode.SingleTop, Exported = true, MultiProcess = true, AllowTaskReparenting = true, AlwaysRetainTaskState = true, HardwareAccelerated = true, ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/icon", MainLauncher = false, Theme = "@style/MyTheme", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.ScreenLayout | global::Android.Content.PM.ConfigChanges.SmallestScreenSize)]

    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Request code for the gallery picker. OnActivityResult matches it, so it must stay
        /// distinct from the codes 1, 3, 4, 5, 203 and CaptureImageId handled there.
        /// </summary>
        internal const int PickImageId = 1000;

        /// <summary>
        /// Request code for the camera capture. The result is read back from temp.jpg in the app's
        /// external Pictures folder.
        /// </summary>
        public const int CaptureImageId = 1001;

        /// <summary>
        /// Set in OnCreate, so it holds the most recently created instance and stays null until
        /// then.
        /// </summary>
        public static MainActivity Instance { get; private set; }

        /// <summary>
        /// The caller sets this before starting the camera or picker and awaits its Task.
        /// OnActivityResult completes it with an open stream, or with null when the user cancels or
        /// the file is missing. The caller then owns that stream.
        /// </summary>
        public static TaskCompletionSource<Stream> PickImageTaskCompletionSource { set; get; }

        protected override void OnCreate(Bundle bundle)
        {
            // Forms flags have to be set before Forms.Init runs further down, and the toolbar
            // layouts must be assigned before base.OnCreate.
            global::Xamarin.Forms.Forms.SetFlags("DragAndDrop_Experimental", "Brush_Experimental", "UseLegacyRenderers", "CollectionView_Experimental", "Shell_Experimental", "Visual_Experimental", "Shapes_Experimental");
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);
            Instance = this;

            try
            {
                // All plugin initializers share one try block, so an exception in one of them
                // skips the ones after it and is only logged.
                global::Xamarin.Essentials.Platform.Init(this, bundle);
                Popup.Init(this, bundle);
                ImageCropPlatform.Init();
                RoundedBoxViewRenderer.Init();
                Xamarin.Forms.Forms.Init(this, bundle);
                FirebaseApp.InitializeApp(this);
                CrossCurrentActivity.Current.Init(this, bundle);
                AnimationViewRenderer.Init();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"MainActivity OnCreate 1 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }

            try
            {
                // Registers the SMS receiver at runtime for the SMS_RECEIVED broadcast action.
                SmsReceiver obj = new SmsReceiver();
                RegisterReceiver(obj, new IntentFilter("android.provider.Telephony.SMS_RECEIVED"));

                // Replaces the VM policy with one built with no detections enabled.
                StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"MainActivity OnCreate 2 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }

            // Attachment of Exception Handlers:
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;



            try
            {
                // Uses reflection to overwrite the static Typeface.MONOSPACE field with the
                // bundled Roboto font, so any view that asks for monospace gets Roboto. Because
                // the field is static, the object passed to Set is ignored. This needs
                // Forms.Context, so it must run after Forms.Init.
                Java.Lang.Class klass = Java.Lang.Class.FromType(typeof(Android.Graphics.Typeface));
                Android.Graphics.Typeface regTypeface = Android.Graphics.Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "Fonts/Roboto-Regular_1.ttf");

                Java.Lang.Reflect.Field staticField = klass.GetDeclaredField("MONOSPACE");


                staticField.Accessible = true;
                staticField.Set(this, regTypeface);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"MainActivity OnCreate 3 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }

            // LayoutNoLimits lets the window extend under the system bars. KeepScreenOn stops the
            // display from sleeping while the activity is visible.
            Window.AddFlags(WindowManagerFlags.LayoutNoLimits);

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            App.DisplayScreenWidth = Resources.DisplayMetrics.WidthPixels;
            App.DisplayScreenHeight = Resources.DisplayMetrics.HeightPixels;



            App.DSF = Resources.DisplayMetrics.Density;
            App.DPI = (int)Resources.DisplayMetrics.DensityDpi;

            // Any system font scale other than 1 is replaced by its reciprocal, for example 1.3
            // becomes about 0.769, which cancels the user's text-size setting.
            if (Resources.Configuration.FontScale > 1f || Resources.Configuration.FontScale < 1f)
            {
                Resources.Configuration.FontScale = 1 / Resources.Configuration.FontScale;
            }

            // This branch picks a tablet multiplier of 1.6 or 1. The block that follows sets
            // App.FontScale again, so the value used for the font sizes comes from that block.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if (IsTablet(Xamarin.Forms.Forms.Context))
                {
                    App.FontScale = (float)(Resources.Configuration.FontScale * 1.6);
                }
                else
                {
                    App.FontScale = (float)(Resources.Configuration.FontScale);
                }
            }
            else
            {
                App.FontScale = (float)(Resources.Configuration.FontScale);
            }

            // Final font scale: tablets get the configuration scale times 1.5, and every other
            // idiom gets exactly 1. On a phone, DefaultFontSize14 is therefore 14.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                App.FontScale = (float)(Resources.Configuration.FontScale * 1.5);
            }
            else
            {
                App.FontScale = 1;
            }

            ModCommon.ConsoleWriteLine(Resources.DisplayMetrics.ToString());

            DisplayMetrics metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetRealMetrics(metrics);
            // Real display height minus the usable height. For example, 2400 real and 2280 usable
            // gives a BarHeight of 120 pixels.
            App.BarHeight = metrics.HeightPixels - App.DisplayScreenHeight;

            ModCommon.ConsoleWriteLine(metrics.ToString());


            // Every DefaultFontSizeN is N multiplied by the final App.FontScale.
            App.DefaultFontSize8 = 8 * App.FontScale;
            App.DefaultFontSize9 = 9 * App.FontScale;
            App.DefaultFontSize10 = 10 * App.FontScale;
            App.DefaultFontSize11 = 11 * App.FontScale;
            App.DefaultFontSize12 = 12 * App.FontScale;
            App.DefaultFontSize13 = 13 * App.FontScale;
            App.DefaultFontSize14 = 14 * App.FontScale;
            App.DefaultFontSize15 = 15 * App.FontScale;
            App.DefaultFontSize16 = 16 * App.FontScale;
            App.DefaultFontSize17 = 17 * App.FontScale;
            App.DefaultFontSize18 = 18 * App.FontScale;
            App.DefaultFontSize19 = 19 * App.FontScale;
            App.DefaultFontSize20 = 20 * App.FontScale;
            App.DefaultFontSize22 = 22 * App.FontScale;
            App.DefaultFontSize25 = 25 * App.FontScale;
            App.DefaultFontSize30 = 30 * App.FontScale;
            App.DefaultFontSize45 = 45 * App.FontScale;

            int display_mode = Resources.DisplayMetrics.HeightPixels;
            int statusBarHeightPixels = GetStatusBarHeight();


            int transMentBar = GetNavigationBarHeight();

            // Usable height excludes the status bar and navigation bar. For example, 2280 - 63 -
            // 126 = 2091 gives DisplayScaleY = 2091 / 1920 ≈ 1.089, and a width of 720 gives
            // DisplayScaleX = 0.667 against the 1080x1920 reference.
            double screenHaight = display_mode - statusBarHeightPixels - transMentBar;
            App.DisplayScaleX = (float)(App.DisplayScreenWidth / 1080f);
            App.DisplayScaleY = (float)(screenHaight / 1920f);

            float width = (float)Resources.Configuration.ScreenWidthDp / (float)360;
            float height = (float)Resources.Configuration.ScreenHeightDp / (float)640;

            // Scale against a 360x640 dp reference, enlarged by 31%. For example, 411 dp wide
            // gives 411 / 360 ≈ 1.142, and 1.142 * 1.31 ≈ 1.496.
            App.DRummyScaleX = width + (width * 31) / 100; //31%
            App.DRummyScaleY = height + (height * 31) / 100; //31%

            IsPlayServicesAvailable();
            SendRegistrationToServer();

            ModCommon.GetMyIPAddress();


            LoadApplication(new App());

            // Subscribed after LoadApplication because Application.Current is used as the
            // subscriber. An "OnNewVersionFound" message carrying a content Uri starts the APK
            // install.
            Xamarin.Forms.MessagingCenter.Subscribe<App, Android.Net.Uri>(Xamarin.Forms.Application.Current, "OnNewVersionFound",
                  (App sender, Android.Net.Uri objResponse) =>
                  {
                      InstallPackageAndroidQAndAbove(objResponse);
                  });

            try
            {
                Window.SetStatusBarColor(global::Android.Graphics.Color.Black);
                Window.SetNavigationBarColor(global::Android.Graphics.Color.Black);
                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"MainActivity OnCreate 4 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }



            #region Permission for Access to Storage
            try
            {
                // The request fires only when none of the four permissions is granted. If any one
                // of them is already granted, nothing is requested here. The request code is 1.
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted &&
                        ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted && ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) != Android.Content.PM.Permission.Granted && 
                                                                ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessCoarseLocation) != Android.Content.PM.Permission.Granted)
                    {
                        string[] permissions = { Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage , Android.Manifest.Permission.AccessFineLocation,
                                                 Android.Manifest.Permission.AccessCoarseLocation};
                        ActivityCompat.RequestPermissions(this, permissions, 1);
                    }
                }

                // From API 28, ShortEdges lets content draw into the display cutout area.
                if ((int)Build.VERSION.SdkInt >= 28)
                {
                    Window.Attributes.LayoutInDisplayCutoutMode = LayoutInDisplayCutoutMode.ShortEdges;
                }
                

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"MainActivity OnCreate 5 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }
            #endregion


            // A flag on ModCommon guards the loop, so a later OnCreate does not start a second
            // collection loop.
            if (ModCommon.IsGarbageCollectorCall == false)
            {
                ModCommon.IsGarbageCollectorCall = true;
                CallMemoryCollector();
            }

        }


        /// <summary>
        /// Width in inches is WidthPixels divided by Xdpi. The square root of the square only
        /// returns its absolute value, so only the width is compared. For example, 1600 px at 320
        /// xdpi is 5 inches, which returns true.
        /// </summary>
        public static bool IsTablet(Context context)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return Math.Sqrt(Math.Pow(metrics.WidthPixels / metrics.Xdpi, 2)) >= 4;
        }



        /// <summary>
        /// Converts pixels to dp by dividing by density, truncated to an int. For example, 300 px
        /// at density 2.625 gives 114.
        /// </summary>
        private int pxToDp(int px)
        {
            return (int)((float)px / Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }


        /// <summary>
        /// Reads the platform's status_bar_height dimension. It returns 0 when the resource id is
        /// not found, which leaves the usable height calculation in OnCreate unreduced.
        /// </summary>
        private int GetStatusBarHeight()
        {
            int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                return this.Resources.GetDimensionPixelSize(resourceId);
            }

            return 0;


        }

        /// <summary>
        /// Same lookup as GetStatusBarHeight for navigation_bar_height, and also 0 when absent.
        /// </summary>
        private int GetNavigationBarHeight()
        {
            int resourceId = Resources.GetIdentifier("navigation_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                return this.Resources.GetDimensionPixelSize(resourceId);
            }

            return 0;
        }

        /// <summary>
        /// Same conversion as pxToDp, but keeps the fraction.
        /// </summary>
        private double ConvertPixelsToDp(double pixelValue)
        {
            var dp = (double)(pixelValue / Resources.DisplayMetrics.Density);
            return dp;
        }


        /// <summary>
        /// Creates a full-install session, streams the APK into it, then commits it with a
        /// PendingIntent aimed back at this activity. Because the activity is SingleTop, the
        /// installer status comes back through OnNewIntent.
        /// </summary>
        public void InstallPackageAndroidQAndAbove(Android.Net.Uri filePath)
        {
            PackageInstaller packageInstaller = this.PackageManager.PackageInstaller;
            PackageInstaller.SessionParams sessionParams = new PackageInstaller.SessionParams(PackageInstallMode.FullInstall);
            int sessionId = packageInstaller.CreateSession(sessionParams);
            PackageInstaller.Session session = packageInstaller.OpenSession(sessionId);
            AddApkToInstallSession(filePath, session);
            // Create an install status receiver.
            Intent intent = new Intent(this, this.Class);
            // This action string must match the check in OnNewIntent exactly, or status results
            // are ignored.
            intent.SetAction("INSALL");
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
            global::Android.Content.IntentSender statusReceiver = pendingIntent.IntentSender;

            // Commit the session (this actually installs it.)
            session.Commit(statusReceiver);
        }


        private void AddApkToInstallSession(Android.Net.Uri apkUri, PackageInstaller.Session session)
        {
            // A length of -1 means the total size is not known in advance. Both streams are closed
            // in finally so the session can be committed afterwards.
            Stream packageInSession = session.OpenWrite("package", 0, -1);
            Stream _in = this.ApplicationContext.ContentResolver.OpenInputStream(apkUri);

            try
            {
                if (_in != null)
                {
                    _in.CopyTo(packageInSession);
                }
                else
                {
                    throw new Exception("Inputstream is null");
                }
            }
            finally
            {
                packageInSession.Close();
                _in.Close();
            }

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Bundle extras = intent.Extras;

            // Handles only installer callbacks. The status code and message come from the extras
            // the installer puts on the intent.
            if (intent.Action == "INSALL")
            {
                int status = extras.GetInt(PackageInstaller.ExtraStatus);
                var message = extras.GetString(PackageInstaller.ExtraStatusMessage);

                switch (status)
                {
                    // The installer needs confirmation. The supplied intent is started only if it
                    // resolves to an activity in another package and carries no URI read or write
                    // grant flags.
                    case (int)PackageInstallStatus.PendingUserAction:
                        Intent userAction = (Intent)(extras.Get(Intent.ExtraIntent));
                        ComponentName userActionTarget = userAction?.ResolveActivity(PackageManager);
                        if (userActionTarget != null
                            && userActionTarget.PackageName != PackageName
                            && (userAction.Flags & (ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission)) == 0)
                        {
                            StartActivity(userAction);
                        }
                        break;
                    case (int)PackageInstallStatus.Success:
                        Toast.MakeText(this, "Install succeeded!", ToastLength.Long).Show();
                        break;
                    // Every failure status shows the code and message, then opens this app's
                    // system details screen.
                    case (int)PackageInstallStatus.Failure:
                    case (int)PackageInstallStatus.FailureBlocked:
                    case (int)PackageInstallStatus.FailureAborted:
                    case (int)PackageInstallStatus.FailureInvalid:
                    case (int)PackageInstallStatus.FailureConflict:
                    case (int)PackageInstallStatus.FailureStorage:
                    case (int)PackageInstallStatus.FailureIncompatible:
                        Toast.MakeText(this, "Install failed! "
                                    + status
                                    + ", " + message,
                                    ToastLength.Long).Show();

                        this.StartActivity(new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName)));
                        break;
                    default:
                        Toast.MakeText(this, "Unrecognized status received from installer: " + status, ToastLength.Long).Show();
                        break;
                }
            }
        }




        /// <summary>
        /// Fire-and-forget loop. It waits 30 seconds, runs a forced, non-blocking, compacting
        /// collection of all generations, and then calls itself without awaiting. It repeats for as
        /// long as the process lives, and any exception ends the loop silently.
        /// </summary>
        private async Task CallMemoryCollector()
        {
            try
            {
                await Task.Delay(30000);
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, false, true);
                CallMemoryCollector();
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Forwards the result to Xamarin.Essentials, the base class and Plugin.Permissions so that
        /// any of them awaiting it can complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // The flag is set only when the first permission in the result is coarse location. The
            // request made in OnCreate lists ReadExternalStorage first.
            if (permissions != null && permissions.Length > 0 && permissions[0] == "android.permission.ACCESS_COARSE_LOCATION")
            {
                ModCommon.isCheckedLocationPermission = true;
            }

        }


        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Request codes 1, 3, 4, 5 and 203 form one chain. CaptureImageId and PickImageId
                // are checked in a separate chain below, and since all the codes differ, only one
                // branch runs.
                if (requestCode == 1)
                {
                    Android.Gms.Auth.Api.SignIn.GoogleSignInResult authResult = Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                    CallaLio.Droid.UtilityClasses.GoogleManager.Instance.OnAuthCompleted(authResult);
                }
                else if (requestCode == 3)
                {
                    // Photo results are handed to a background task together with the EXIF
                    // orientation read from the content provider.
                    if (resultCode == Result.Ok && data.Data != null)
                    {
                        Android.Net.Uri photoUri = data.Data;
                        int orientation = getOrientation(photoUri);

                        new BitmapWorkerTask(ContentResolver, photoUri).Execute(orientation);
                    }


                }
                else if (requestCode == 4)
                {
                    if (resultCode == Result.Ok && data.Data != null)
                    {
                        Android.Net.Uri photoUri = data.Data;
                        int orientation = getOrientation(photoUri);
                        new KYCDocumentUploadTask(ContentResolver, photoUri).Execute(orientation);

                    }

                }

                else if (requestCode == 5)
                {
                    if (resultCode == Result.Ok && data.Data != null)
                    {
                        Android.Net.Uri photoUri = data.Data;
                        int orientation = getOrientation(photoUri);
                        new KYCDocument2UploadTask(ContentResolver, photoUri).Execute(orientation);

                    }

                }
                else if (requestCode == 203)
                {
                    ImageCropPlatform.OnActivityResult(requestCode, resultCode, data);
                }
                // Calling SetResult on an already completed source throws. The outer catch
                // swallows that, as it does any other error in this method.
                if (requestCode == CaptureImageId)
                {
                    if (resultCode == Result.Ok)
                    {
                        // Reads back the fixed temp.jpg in the app's external Pictures folder,
                        // which is the capture target. If the file is absent, the awaiting caller
                        // gets null.
                        var dir = GetExternalFilesDir("Pictures");
                        var imgFile = System.IO.Path.Combine(dir?.AbsolutePath, "temp.jpg");
                        if (new Java.IO.File(imgFile).Exists())
                        {
                            try
                            {
                                // Create a stream from the file:
                                var stream = new FileStream(imgFile, FileMode.Open, FileAccess.Read);

                                PickImageTaskCompletionSource?.SetResult(stream);
                            }
                            catch (Exception ex)
                            {
                                PickImageTaskCompletionSource?.SetException(ex);
                            }
                        }
                        else
                        {
                            PickImageTaskCompletionSource?.SetResult(null);
                        }
                    }
                    else
                    {
                        PickImageTaskCompletionSource?.SetResult(null);
                    }
                }


                else if (requestCode == PickImageId)
                {
                    // Opens a content stream for the picked item, and that stream passes to
                    // whoever awaits the completion source.
                    if ((resultCode == Result.Ok) && (data != null))
                    {
                        try
                        {
                            Stream stream = ContentResolver.OpenInputStream(data.Data);

                            PickImageTaskCompletionSource?.SetResult(stream);
                        }
                        catch (Exception ex)
                        {
                            PickImageTaskCompletionSource?.SetException(ex);
                        }
                    }
                    else
                    {
                        PickImageTaskCompletionSource?.SetResult(null);
                    }
                }


            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Queries the provider's "orientation" column. It returns -1 unless exactly one row comes
        /// back, and otherwise returns that row's value.
        /// </summary>
        public int getOrientation(Android.Net.Uri photoUri)
        {
            Android.Database.ICursor cursor = this.ApplicationContext.ContentResolver.Query(photoUri, new string[] { "orientation" }, null, null, null);

            if (cursor.Count != 1)
            {
                return -1;
            }

            cursor.MoveToFirst();
            return cursor.GetInt(0);
        }

        /// <summary>
        /// Returns true only when Play Services reports Success. Any other code, or an exception,
        /// gives false.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            try
            {
                int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                if (resultCode != ConnectionResult.Success)
                {
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    {
                        string msg = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        void SendRegistrationToServer()
        {

        }


        /// <summary>
        /// Wraps the unhandled object in a labelled exception so the logged ToString includes the
        /// inner details. Errors during logging are swallowed so the handler itself never throws.
        /// </summary>
        private static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            try
            {
                ModCommon.TraceLog(new Exception("CurrentDomainOnUnhandledException", unhandledExceptionEventArgs.ExceptionObject as Exception).ToString());
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Same logging pattern as HandleUnhandledException, for task exceptions that nobody
        /// observed.
        /// </summary>
        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            try
            {
                ModCommon.TraceLog(new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception).ToString());
            }
            catch (Exception ex)
            {

            }

        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                this.Finish();
            }
            catch(Exception ex)
            {

            }
        }


        /// <summary>
        /// The popup plugin closes the top popup if one is open, and otherwise invokes
        /// base.OnBackPressed as the fallback.
        /// </summary>
        public override void OnBackPressed()
        {
            Popup.SendBackPressed(base.OnBackPressed);
        }


        #region CurrentFocus

        /// <summary>
        /// True only while base.DispatchTouchEvent is running, so code that reads CurrentFocus
        /// during touch dispatch sees null.
        /// </summary>
        bool _lieAboutCurrentFocus;

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            try
            {
                _lieAboutCurrentFocus = true;
                var result = base.DispatchTouchEvent(ev);
                _lieAboutCurrentFocus = false;
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        /// <summary>
        /// Returns null while a touch is being dispatched, and the real focused view the rest of
        /// the time.
        /// </summary>
        public override View CurrentFocus
        {
            get
            {
                if (_lieAboutCurrentFocus)
                {
                    return null;
                }

                return base.CurrentFocus;
            }
        }

        #endregion


    }
}
