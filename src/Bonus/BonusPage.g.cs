#pragma warning disable 1591

using System;

namespace CallaLio.Views.Bonus {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BonusPage : global::Xamarin.Forms.ContentPage, System.IDisposable {
        bool disposed;

		private global::CallaLio.ViewModels.Bonus.BonusViewModel vm = new global::CallaLio.ViewModels.Bonus.BonusViewModel();
		private global::System.Runtime.InteropServices.SafeHandle handle = new global::Microsoft.Win32.SafeHandles.SafeFileHandle (global::System.IntPtr.Zero, true);

		public BonusPage()
        {
			this.InitializeComponent();
			this.BindingContext = this.vm;
			this.SetTab("AvlBnsTab");
        }

        void OnAvailableBnsTab_Tapped(object sender, EventArgs e)
        {
            try
            {
                this.SetTab("AvlBnsTab");
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message.ToString());
            }
        }
        void OnMyBonusTab_Tapped(object sender, EventArgs e)
        {
            try
            {
                SetTab("MyBnsTab");
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message.ToString());
            }
        }
        public void SetTab(string Header)
        {
            try
            {
                if (Header == "AvlBnsTab")
                {
                    ImgAvlTabBG.Opacity = 1;
                    ImgMyTabBG.Opacity = 0;
					this.AvailableBonusList.IsVisible = true;
					this.MyBonusList.IsVisible = false;
                }
                else if (Header == "MyBnsTab")
                {
                    ImgMyTabBG.Opacity = 1;
                    ImgAvlTabBG.Opacity = 0;
					MyBonusList.IsVisible = true;
					this.AvailableBonusList.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error ClubMember-SetTab " + ex.Message.ToString());
            }
        }

        ~BonusPage()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            if (disposing)
            {
                this.handle.Dispose();
            }
            disposed = true;
        }
    }
}
