/*
 * Runs a game-type picker for the career menu. Each tap handler marks its game variant as selected
 * and then raises ClubItemClicked with a string key naming that variant. Each entry is a pair of
 * elements named X and X1. A handler shows the chosen pair's 1-suffixed element, hides the plain
 * one, and puts every other pair back to plain shown and 1-suffixed hidden, so all pairs behave as
 * one radio group. The selection exists only in these Opacity values, which the handlers both read
 * and write, and outside code learns of a choice only through the event.
 */
namespace CallaLio.Views.Menu
{
    using Rg.Plugins.Popup.Contracts;
    using Rg.Plugins.Popup.Services;
    using System;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Career main menu xaml.cs.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerMainMenu : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CareerMainMenu"/> class.
        /// </summary>
        public CareerMainMenu()
        {
            // InitializeComponent builds the XAML tree and assigns the named elements, so it must
            // run first; the visibility lines below would hit null references if they ran before
            // it.
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view's own members rather than an
            // outside view model.
            BindingContext = this;
            // The view opens with LobbyMenu shown and GlobalMenu hidden; nothing in these handlers
            // changes either of them afterwards.
            LobbyMenu.IsVisible = true;
            GlobalMenu.IsVisible = false;
        }

        /// <summary>
        /// Raised by every tap handler with a literal string key, and subscribers decide what each
        /// key opens. Invoke is called without a null check, so a tap with no subscriber attached
        /// throws NullReferenceException, and a handler must be attached before the view can be
        /// used.
        /// </summary>
        public event CareerMenuDelegate ClubItemClicked;


        /// <summary>
        ///  Cash Game Texas cahse game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameTexasClick(object sender, EventArgs args)
        {
            // The guard reads this entry's 1-suffixed element: 0 means the entry is not shown as
            // selected. The exact comparison with 0 holds because these handlers only ever assign
            // 0 or 1. When the entry is already selected the block is skipped, but the event below
            // still fires.
            if(RB_TexasImageLB1.Opacity == 0)
            {
                // Selecting swaps the pair. After a Texas tap, RB_TexasImageLB1 is 1 and
                // RB_TexasImageLB is 0, while RB_OmahaImageLB is 1 and RB_OmahaImageLB1 is 0.
                RB_TexasImageLB1.Opacity = 1;
                RB_TexasImageLB.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                // These tournament pairs are only ever reset in these handlers, never selected, so
                // they always end the block with plain at 1 and 1-suffixed at 0.
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;

                // Every remaining pair is reset the same way. A new variant needs its own pair
                // reset here and in every other handler, or its selected image would stay visible
                // alongside the new choice.
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;

                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;

                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // Fires on every tap, whether or not the swap ran, so tapping Texas twice raises
            // "CashGameTexas" twice.
            ClubItemClicked.Invoke("CashGameTexas");
        }

        /// <summary>
        /// Cash Game Omaha cash game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameOmahaClick(object sender, EventArgs args)
        {
            // Same pattern as the Texas handler, with the Omaha pair as the selected one and the
            // Texas pair reset with the rest.
            if(RB_OmahaImageLB1.Opacity == 0)
            {
                RB_OmahaImageLB1.Opacity = 1;
                RB_OmahaImageLB.Opacity = 0;

                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;

                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;

                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;

                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }

            // Listeners receive "CashGameOmaha" on every tap of this entry, including repeat taps.
            ClubItemClicked.Invoke("CashGameOmaha");
        }

        /// <summary>
        /// Cash Game Texas RIT cash game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameTexasRITClick(object sender, EventArgs args)
        {
            // The guard and swap use the RB_TRIT pair. Its order is reversed from the Texas
            // handler, plain hidden first and then the 1-suffixed element shown, but both end at
            // the same values.
            if(RB_TRIT1.Opacity == 0)
            {
                RB_TRIT.Opacity = 0;
                RB_TRIT1.Opacity = 1;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;


                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;

                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;

                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // Listeners get exactly this literal, spelled "RTI", so a listener that matches on the
            // text must use the same spelling.
            ClubItemClicked.Invoke("CashGameTexasRTI");
        }

        /// <summary>
        /// Cash Game Omaha RIT cahse game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameOmahaRITClick(object sender, EventArgs args)
        {
            // Selects the RB_ORIT pair and clears every other pair, RB_TRIT included.
            if (RB_ORIT1.Opacity == 0)
            {
                RB_ORIT.Opacity = 0;
                RB_ORIT1.Opacity = 1;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;


                // RB_TRIT gets the same values it was given a few lines above, so this repeat has
                // no further effect.
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;

                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;

                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // Sends the literal "CashGameOmahaRTI", with the same letter order as the Texas
            // variant above.
            ClubItemClicked.Invoke("CashGameOmahaRTI");
        }

        /// <summary>
        /// Cash Game Omaha 5 Card cahse game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameOmaha5CardClick(object sender, EventArgs args)
        {
            // Selects the RB_O5Card pair. Its sibling RB_ORIT5Card is cleared first so the two
            // 5-card entries never both show as selected.
            if (RB_O5Card1.Opacity == 0)
            {
                RB_O5Card.Opacity = 0;
                RB_O5Card1.Opacity = 1;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;


                // RB_TRIT is set again to the values it already holds, so only the 6- and 7-card
                // resets that follow change anything.
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;

                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // Listeners receive "CashGameOmaha5Card" on every tap, selected or not.
            ClubItemClicked.Invoke("CashGameOmaha5Card");
        }

        /// <summary>
        /// Cash Game Omaha RIT 5 Card cahse game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameOmahaRIT5CardClick(object sender, EventArgs args)
        {
            // Mirrors the 5-card handler, with RB_ORIT5Card as the chosen pair and RB_O5Card
            // reset.
            if (RB_ORIT5Card1.Opacity == 0)
            {
                RB_ORIT5Card.Opacity = 0;
                RB_ORIT5Card1.Opacity = 1;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;


                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;

                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // This key is spelled "RIT", unlike the "RTI" keys sent by the two handlers further
            // up; listeners get the literal as written.
            ClubItemClicked.Invoke("CashGameOmahaRIT5Card");
        }

        /// <summary>
        /// Cash Game Omaha 6 Card cahse game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameOmaha6CardClick(object sender, EventArgs args)
        {
            // Selects the RB_O6Card pair and resets both 5-card pairs and both 7-card pairs along
            // with the rest.
            if (RB_O6Card1.Opacity == 0)
            {
                RB_O6Card.Opacity = 0;
                RB_O6Card1.Opacity = 1;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;


                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // Listeners receive "CashGameOmaha6Card".
            ClubItemClicked.Invoke("CashGameOmaha6Card");
        }

        /// <summary>
        /// Cash Game Omaha RIT 6 Card cahse game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameOmahaRIT6CardClick(object sender, EventArgs args)
        {
            // Mirrors the 6-card handler, with RB_ORIT6Card as the chosen pair and RB_O6Card
            // reset.
            if (RB_ORIT6Card1.Opacity == 0)
            {
                RB_ORIT6Card.Opacity = 0;
                RB_ORIT6Card1.Opacity = 1;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;

                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;

                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // Listeners receive "CashGameOmahaRIT6Card".
            ClubItemClicked.Invoke("CashGameOmahaRIT6Card");
        }

        /// <summary>
        /// Cash Game Omaha 7 Card cahse game click.
        /// </summary>
        /// <param name="sender"> Hold the sender content. </param>
        /// <param name="args"> Hold the args content. </param>
        private void OnCashGameOmaha7CardClick(object sender, EventArgs args)
        {
            // Selects the RB_O7Card pair. It resets the 7-card sibling first, then the 6-card and
            // 5-card pairs, then the rest, and leaves its own pair as the only one showing the
            // 1-suffixed element.
            if (RB_O7Card1.Opacity == 0)
            {
                RB_O7Card.Opacity = 0;
                RB_O7Card1.Opacity = 1;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;

                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;

                //Tornaments
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;

                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;


                // RB_TRIT was already set to these values above, so this pair of assignments
                // changes nothing.
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
            }
            // Fires on every tap, so a second tap on the already-selected 7-card entry still sends
            // "CashGameOmaha7Card".
            ClubItemClicked.Invoke("CashGameOmaha7Card");
        }
    }
}
