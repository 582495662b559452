/*
 * Holds the hand's view model, its selection and turn flags, and wires the hand's views once in
 * InitializeHand. The view model is the binding context, so the QUICK GROUP / DISCARD frame's
 * text, visibility and X offset all follow its properties. Its SendCardActions and
 * SelectionChanged callbacks are routed to this control's event and to QuickGroupORDiscardButton.
 * A card tap toggles that card's selection and recomputes the button. A fresh name scope registers
 * the hand's views so they can be looked up by name.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// The card control's own state, the QUICK GROUP / DISCARD button, and the hooks of its views.
    /// </summary>
    public partial class CSTRummyCardControl : ContentView
    {
        private sealed partial class CardCellTemplate
        {
            /// <summary>The views whose name scopes hold "ListItems".</summary>
            internal object[] parentValues;
        }

        /// <summary>Shows a label's text without the spaces around it.</summary>
        class TrimConverter : IValueConverter
        {
            /// <summary>
            /// Anything that is not a string converts to null. ConvertBack passes the value through
            /// unchanged.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as string)?.Trim();
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
        }

        RummyCardsViewModel VM = new RummyCardsViewModel();
        List<CardViewModel> SelectedCards = new List<CardViewModel>();
        bool IsTap, IsMyTurn, IsDroponNextTurn, IsSubmitCards;
        public bool IsGameTabActive = true;
        public event Action<string, bool> UpdateButtons;
        public event Action<string[]> SendCardActionstoView;
        private Frame QuickGroup_OR_Discard;

        public Point ContextClickPosition
        {
            get => (Point)GetValue(ContextClickPositionProperty);
            set => SetValue(ContextClickPositionProperty, value);
        }

        /// <summary>
        /// Binds the hand to its view model, adds the QUICK GROUP / DISCARD button, hooks the taps
        /// and the selection, and names the views in the control's name scope.
        /// </summary>
        void InitializeHand()
        {
            // The paths bound below, such as QuickGrplbltxt and QuickGrpLocationX, are read from
            // VM, which the label and frame inherit once they are added to MainGrid.
            BindingContext = VM;
            // The null-conditional invoke drops the actions while nobody listens to
            // SendCardActionstoView.
            VM.SendCardActions = actions => SendCardActionstoView?.Invoke(actions);
            VM.SelectionChanged = QuickGroupORDiscardButton;

            var label = new Label { TextColor = Color.White, FontSize = 12, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, new Binding("QuickGrplbltxt", converter: new TrimConverter()));
            label.SetBinding(IsVisibleProperty, "QuickGrplblISVisible");
            QuickGroup_OR_Discard = new Frame
            {
                Padding = new Thickness(8, 4),
                CornerRadius = 6,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Content = label
            };
            QuickGroup_OR_Discard.SetBinding(IsVisibleProperty, "QuickGrpISVisible");
            QuickGroup_OR_Discard.SetBinding(TranslationXProperty, "QuickGrpLocationX");
            var quickTap = new TapGestureRecognizer();
            quickTap.Tapped += QuickGroupAndDiscardTapped;
            QuickGroup_OR_Discard.GestureRecognizers.Add(quickTap);
            // The frame sits in row 1 of MainGrid, at the bottom. Its horizontal place comes only
            // from the bound QuickGrpLocationX translation.
            Grid.SetRow(QuickGroup_OR_Discard, 1);
            MainGrid.Children.Add(QuickGroup_OR_Discard);

            var openDeckTap = new TapGestureRecognizer();
            openDeckTap.Tapped += OpenDecTap_Tapped;
            FrameOpenDeck.GestureRecognizers.Add(openDeckTap);

            ListItems.SelectionChanged += (s, e) =>
            {
                // Clearing SelectedItem below raises this handler again with an empty selection.
                // This guard returns on that second call, so each tap toggles a card only once.
                if (!(e.CurrentSelection.FirstOrDefault() is CardViewModel card))
                    return;
                card.IsSelectedCard = !card.IsSelectedCard;
                // A selected card is drawn at 0.85 opacity, an unselected one at full opacity.
                card.SelectedImageOpacity = card.IsSelectedCard ? 0.85 : 1;
                QuickGroupORDiscardButton();
                // Picking the same card again puts it back, so the list keeps no selection.
                ListItems.SelectedItem = null;
            };

            // ListItems, FramecloseTap, FrameOpenDeck and MainGrid must already exist here. This
            // scope replaces any the control had, and RummyGameTableView later lends it to its
            // page.
            INameScope scope = new NameScope();
            NameScope.SetNameScope(this, scope);
            scope.RegisterName("ListItems", ListItems);
            scope.RegisterName("FramecloseTap", FramecloseTap);
            scope.RegisterName("FrameOpenDeck", FrameOpenDeck);
            scope.RegisterName("QuickGroup_OR_Discard", QuickGroup_OR_Discard);
        }

        object CreateGroupHeaderView()
        {
            // Builds a new view from the loaded template on every call.
            return LoadDataTemplate().CreateContent();
        }

        object CreateCardView()
        {
            // Unlike the header, this returns what CardCellTemplate.LoadDataTemplate gives rather
            // than a created view, with this control as its only parent value.
            return new CardCellTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }
    }
}
