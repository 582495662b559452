// Stand-in for the Rg.Plugins.Popup package (not served here): a page shown over the app on the popup stack
// of PopupNavigation, closable by a tap on its background or by Back.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasKeyboardOffsetProperty =
            BindableProperty.Create(nameof(HasKeyboardOffset), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty SystemPaddingSidesProperty =
            BindableProperty.Create(nameof(SystemPaddingSides), typeof(PaddingSide), typeof(PopupPage), PaddingSide.All);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage), null);

        /// <summary>Whether a tap outside the popup's content closes it.</summary>
        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>Whether the popup moves up by the keyboard's height while the keyboard is shown.</summary>
        public bool HasKeyboardOffset
        {
            get => (bool)GetValue(HasKeyboardOffsetProperty);
            set => SetValue(HasKeyboardOffsetProperty, value);
        }

        /// <summary>Whether the popup keeps clear of the status bar and other system areas.</summary>
        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        /// <summary>The sides that HasSystemPadding applies to.</summary>
        public PaddingSide SystemPaddingSides
        {
            get => (PaddingSide)GetValue(SystemPaddingSidesProperty);
            set => SetValue(SystemPaddingSidesProperty, value);
        }

        /// <summary>How the popup comes in and goes out.</summary>
        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>Raised when the background around the popup's content is tapped.</summary>
        public event System.EventHandler BackgroundClicked;

        /// <summary>
        /// Called on a tap on the background; returning true lets the popup close (when
        /// CloseWhenBackgroundIsClicked is set).
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        /// <summary>
        /// Back on a popup: false means "not handled", so the popup stack pops this page. The base
        /// Page would pop a modal page instead, which is not what a popup does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// For a host: a tap on the background. Runs OnBackgroundClicked and removes the page from
        /// the popup stack when that returns true and CloseWhenBackgroundIsClicked is set. Returns
        /// whether the page was closed.
        /// </summary>
        public async Task<bool> SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, System.EventArgs.Empty);
            if (!OnBackgroundClicked() || !CloseWhenBackgroundIsClicked)
                return false;
            if (!PopupNavigation.Instance.PopupStack.Contains(this))
                return false;
            await PopupNavigation.Instance.RemovePageAsync(this);
            return true;
        }
    }
}
