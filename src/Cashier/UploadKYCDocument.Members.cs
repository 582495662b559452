using CallaLio.LanguageHelpers;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using System.IO;
using Xamarin.Forms;

namespace CallaLio.Views.Cashier
{
    /// <summary>The fields and helpers that UploadKYCDocument's code-built layout uses.</summary>
    public partial class UploadKYCDocument
    {
        Grid MainGrid;
        Label lblKycPopup, LblSubmitButton, KycNote1;
        Image ImgClosePopup, KYCDocument1, KYCDocument2, SubmitButton;
        NativeEntry lblPanNo, lblAdharNo, txt_FirstName, txt_LastName;
        ActivityIndicator LoginPageLoder;

        // Texts of the action sheet and the delete prompt, read from hidden labels.
        readonly Label lblUploadDoctype = HiddenLabel("lblUploadDoctype");
        readonly Label lblFromCamera = HiddenLabel("lblFromCamera");
        readonly Label lblfromGallery = HiddenLabel("lblfromGallery");
        readonly Label lblDoyourealywant = HiddenLabel("lblDoyourealywant");
        readonly Label lblRemovealldetail = HiddenLabel("lblRemovealldetail");
        readonly Label lblCancel = HiddenLabel("lblCancel");
        readonly Label lblAccept = HiddenLabel("lblAccept");

        /// <summary>The last upload's refusal: the server's message, or "10" for a refused login.</summary>
        public string Error { get; private set; }

        static Label HiddenLabel(string key) => new Label { IsVisible = false, Text = Translate(key) };

        void PopupOpen()
        {
            LoginPageLoder.IsVisible = true;
            LoginPageLoder.IsRunning = true;
        }

        void PopupClose()
        {
            LoginPageLoder.IsRunning = false;
            LoginPageLoder.IsVisible = false;
        }

        static byte[] StreamToBytes(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>True, with a toast, while a slot has no picture or an entry is empty.</summary>
        bool CheckValidation()
        {
            string message = null;
            if (!(KYCDocument1.Source is StreamImageSource) || !(KYCDocument2.Source is StreamImageSource))
                message = "Please upload both documents";
            else if (string.IsNullOrWhiteSpace(lblPanNo.Text) || string.IsNullOrWhiteSpace(lblAdharNo.Text) || string.IsNullOrWhiteSpace(txt_FirstName.Text) || string.IsNullOrWhiteSpace(txt_LastName.Text))
                message = "Please fill in all the details";
            if (message == null)
                return false;
            CustomToast.ShortMessage(message);
            return true;
        }
    }
}
