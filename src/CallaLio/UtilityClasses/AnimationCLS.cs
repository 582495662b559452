/*
 * Holds the shared layout values and artwork of the app's screens as one static class, along with
 * a few helpers the pages call. Image sources, and fields that call App.ConvertWidthPixelsToDp or
 * App.ConvertHeightPixelsToDp, are set once, in textual order, when the class is first used. They
 * keep the conversion's result from that moment. The expression-bodied properties call the
 * conversion again on every read. Plain numbers such as 50 or 130 are already device units and are
 * never scaled. The emoji and avatar tables come from the Images and Names helpers, and the seat
 * helpers place chips and seats round an ellipse.
 */
using CallaLio.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Screen-scaled sizes, shared images and animations of the app's pages.
    /// </summary>
    public static class AnimationCLS
    {
        public static ImageSource HomeLobbyBG = ImageSource.FromFile("HomeLobbyBG.png");
        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("popup_background.png");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("popup_header.png");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("popup_footer.png");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("popup_close.png");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("popup_close_circle.png");
        /// <summary>
        /// These are fixed device units and never go through the pixel conversion.
        /// </summary>
        public static double PopupBottomHeight = 50;
        /// <summary>
        /// This is 70 divided by 3.0, about 23.33 units, and it is the same on every screen.
        /// </summary>
        public static double RowHeight70PX = 70 / 3.0;
        public static double SETAvatarWidth = 60;
        public static double SETAvatarHeight = 60;
        public static double SETAvatarRowHeight = 70;
        public static double SETCamiconWidth = 40;
        public static double SETCamiconHeight = 40;
        /// <summary>The emojis a player sends to another player, by key.</summary>
        public static Dictionary<string, string> objEmojiSpriteBtn = Names("Emoji", 8);
        /// <summary>The emojis a player shows on their own seat, by key.</summary>
        public static Dictionary<string, ImageSource> objOwnEmojiSpriteBtn = Images("OwnEmoji", 8);
        /// <summary>The default avatars a player may choose, by name.</summary>
        public static Dictionary<string, ImageSource> ObjDefaultAvatar = Images("Avatar", 8);

        /// <summary>
        /// Builds the keys prefix1 to prefixN, each mapped to the file prefixN.png. For example,
        /// Images("Avatar", 8) gives the keys Avatar1 to Avatar8. A count below 1 gives an empty
        /// table.
        /// </summary>
        static Dictionary<string, ImageSource> Images(string prefix, int count)
        {
            var images = new Dictionary<string, ImageSource>();
            for (int i = 1; i <= count; i++)
                images[prefix + i] = ImageSource.FromFile(prefix + i + ".png");
            return images;
        }
        public static ImageSource newrowbg = ImageSource.FromFile("newrowbg.png");
        public static ImageSource Image_Badbeat = ImageSource.FromFile("Icon_Badbeat.png");
        public static ImageSource Image_Private = ImageSource.FromFile("Icon_Private.png");
        public static ImageSource Image_Anonymous = ImageSource.FromFile("Icon_Anonymous.png");
        public static ImageSource Image_Runittwice = ImageSource.FromFile("Icon_Runittwice.png");
        public static ImageSource Image_Fast = ImageSource.FromFile("Icon_Fast.png");
        public static ImageSource Image_Turbo = ImageSource.FromFile("Icon_Turbo.png");
        public static ImageSource Image_Waiting = ImageSource.FromFile("Icon_Waiting.png");
        public static ImageSource Image_BombPot = ImageSource.FromFile("Icon_BombPot.png");
        public static ImageSource Image_User1 = ImageSource.FromFile("Icon_User1.png");
        /// <summary>
        /// Converted once, when the class is initialised. A later change to the screen conversion
        /// does not reach this field.
        /// </summary>
        public static double EyeIconWidth = App.ConvertWidthPixelsToDp(60f);
        public static double EyeIconHeight = App.ConvertHeightPixelsToDp(60f);
        public static double BtnBlankWidth = App.ConvertWidthPixelsToDp(280f);
        public static double BtnBlankHeight = App.ConvertHeightPixelsToDp(110f);
        public static double PopupClosebtnWidth = App.ConvertWidthPixelsToDp(70f);
        public static double PopupClosebtnHeight = App.ConvertHeightPixelsToDp(70f);
        public static double PopupHederHeight = App.ConvertHeightPixelsToDp(120f);
        /// <summary>
        /// An absolute GridLength, so a row bound to it keeps this height instead of sharing the
        /// space left over.
        /// </summary>
        public static GridLength CashierHeaderRowHeight = new GridLength(App.ConvertHeightPixelsToDp(100f));
        public static GridLength DHistoryListRowHeight = new GridLength(App.ConvertHeightPixelsToDp(130f));
        public static double DashDateBGWidth = App.ConvertWidthPixelsToDp(200f);
        public static double DashDateBGHeight = App.ConvertHeightPixelsToDp(100f);
        /// <summary>
        /// Evaluated again on every read, unlike the fields above, so each access calls the
        /// conversion afresh.
        /// </summary>
        public static double RowHeight12PX => App.ConvertHeightPixelsToDp(12f);
        public static double RowHeight40PX => App.ConvertHeightPixelsToDp(40f);
        public static double Radiobtn1Width => App.ConvertWidthPixelsToDp(40f);
        public static double Radiobtn1Height => App.ConvertHeightPixelsToDp(40f);
        public static double TUserIconWidth => App.ConvertWidthPixelsToDp(40f);
        public static double TUserIconHeight => App.ConvertHeightPixelsToDp(40f);
        public static double CommonIconWidth => App.ConvertWidthPixelsToDp(50f);
        public static double CommonIconHeight => App.ConvertHeightPixelsToDp(50f);
        public static double RArrowWidth => App.ConvertWidthPixelsToDp(30f);
        public static double RArrowHeight => App.ConvertHeightPixelsToDp(30f);
        #region Sizes of the settings, profile and career screens (device-independent units)
        /// <summary>
        /// These values are used as they stand on every screen, without the pixel conversion that
        /// the fields above go through.
        /// </summary>
        public static double ImgLogoWidth = 150;
        public static double ImgLogoHeight = 60;
        public static double RowHeight150PX = 50;
        public static double RowHeight200PX = 67;
        public static double SoundbtnWidth = 30;
        public static double SoundbtnHeight = 30;
        public static double TheameHeaderRowHeight = 30;
        public static double TheameTableSECRowHeight = 130;
        public static double TheameFacecardSECRowHeight = 130;
        public static double TheameBackcardSECRowHeight = 130;
        public static double TheameBlankRowSpacing = 5;
        public static double TheameSpacingRowHeight = 10;
        public static double TheameTableRowHeight = 90;
        public static double TheameFacecardRowHeight = 90;
        public static double TheameBackcardRowHeight = 90;
        public static double CareerRepoRowHeight = 40;
        #endregion

        /// <summary>
        /// Plays one of the game's sounds by its id (ENDTURN, CARDSHUFF, ...); the phone stand-in
        /// has no speaker, so the sound is only logged.
        /// </summary>
        public static void PlayGameSoundEffect(string soundId)
        {
            ModCommon.ConsoleWriteLine("[sound] " + soundId);
        }

        /// <summary>
        /// An absolute row height, converted once from 300 design pixels.
        /// </summary>
        public static GridLength RowHeight300PX = new GridLength(App.ConvertHeightPixelsToDp(300f));
        public static double BtnMinMaxHeight = 40, BtnMinMaxWidth = 80;
        /// <summary>
        /// The card's height and width are each converted once, each through the conversion for its
        /// own axis.
        /// </summary>
        public static double CardHeight = App.ConvertHeightPixelsToDp(94f), CardWidth = App.ConvertWidthPixelsToDp(64f);

        /// <summary>
        /// A design height H (pixels of the 1080x1920 design) on this screen: [0] the height in
        /// device units, and, when isContainFontSize, [1] a font size that fits it.
        /// </summary>
        public static double[] GetSizeDependingOnScreenResolution(double H, bool isContainFontSize)
        {
            double height = App.ConvertHeightPixelsToDp((float)H);
            // The font size is 45% of the converted height, so a height of 40 units gives [40,
            // 18]. Without the flag the array holds only the height.
            return isContainFontSize ? new[] { height, height * 0.45 } : new[] { height };
        }

        /// <summary>The image names prefix1.png .. prefixN.png, by key: the game table shows them by name.</summary>
        static Dictionary<string, string> Names(string prefix, int count)
        {
            // Uses the same keys as Images, but each value is the file name as text, such as
            // "Emoji1.png", not a loaded image.
            var names = new Dictionary<string, string>();
            for (int i = 1; i <= count; i++)
                names[prefix + i] = prefix + i + ".png";
            return names;
        }


        /// <summary>Where the dealer chip sits for each seat, by seat number (index 0 unused).</summary>
        public static List<PlayerChipCoOrdinates> GetPlayerDealerCordinateNew(int maxPlayers) => SeatCoordinates(maxPlayers, 520f, 200f);

        /// <summary>Where each seat's chips sit, by seat number (index 0 unused).</summary>
        public static List<PlayerChipCoOrdinates> GetPlayerChipCoordinateNew(int maxPlayers) => SeatCoordinates(maxPlayers, 600f, 240f);

        /// <summary>Where each rummy seat sits, by seat number (index 0 unused).</summary>
        public static List<PlayerChipCoOrdinates> GetPlayerControlRUMMYCordinateNew(int maxPlayers) => SeatCoordinates(maxPlayers, 700f, 300f);

        /// <summary>Seats round an ellipse of the given radii (design pixels), seat 1 at the bottom.</summary>
        static List<PlayerChipCoOrdinates> SeatCoordinates(int maxPlayers, float radiusX, float radiusY)
        {
            // Index 0 is a default entry, so list[seat] lines up with seat numbers that start at
            // 1.
            var list = new List<PlayerChipCoOrdinates> { new PlayerChipCoOrdinates() };
            // Clamps 0 or a negative count to 1, so the angle step below never divides by zero.
            int seats = Math.Max(maxPlayers, 1);
            // Always adds seats 1 to 10 whatever maxPlayers is, so the list holds 11 entries.
            // Seats past maxPlayers keep going round the ellipse, so with 6 players seat 7 lands
            // where seat 1 is.
            for (int seat = 1; seat <= 10; seat++)
            {
                // Starts at π/2, where sine is 1, and moves on 2π/seats for each seat. With 6
                // seats, seat 1 sits at 90° and seat 2 at 150°.
                double angle = Math.PI / 2 + (seat - 1) * 2 * Math.PI / seats;
                // X is the cosine times the converted horizontal radius, and Y is the sine times
                // the converted vertical radius, each rounded to one decimal. With 6 seats, seat 1
                // gets X 0 and Y equal to the full vertical radius, below the centre because Y
                // grows downward.
                list.Add(new PlayerChipCoOrdinates { X = Math.Round(Math.Cos(angle) * App.ConvertWidthPixelsToDp(radiusX), 1), Y = Math.Round(Math.Sin(angle) * App.ConvertHeightPixelsToDp(radiusY), 1) });
            }
            return list;
        }
        public static double RowHeight90PX => App.ConvertHeightPixelsToDp(90f);
        public static double Height500PX => App.ConvertHeightPixelsToDp(500f);
        public static double BtnWidth200 => App.ConvertWidthPixelsToDp(200f);
        public static double BtnHeight80 => App.ConvertHeightPixelsToDp(80f);
        public static double BtnWidth500 => App.ConvertWidthPixelsToDp(500f);
        public static double BtnHeight110 => App.ConvertHeightPixelsToDp(110f);
        public static double TourneyBtnWidth232 => App.ConvertWidthPixelsToDp(232f);
        public static double TourneyBtnHeight70 => App.ConvertHeightPixelsToDp(70f);
        public static double TourneyCHkBOXWidth => App.ConvertWidthPixelsToDp(50f);
        public static double TourneyCHkBOXHeight => App.ConvertHeightPixelsToDp(50f);
        public static double GameTypeIconWidth => App.ConvertWidthPixelsToDp(60f);
        public static double GameTypeIconHeight => App.ConvertHeightPixelsToDp(60f);
        public static double IconSortWidth => App.ConvertWidthPixelsToDp(30f);
        public static double IconSortHeight => App.ConvertHeightPixelsToDp(30f);
        public static ImageSource Tourneyrowbg = ImageSource.FromFile("Tourneyrowbg.png");
        public static ImageSource Image_SNG = ImageSource.FromFile("Image_SNG.png");
        public static ImageSource Image_LateReg = ImageSource.FromFile("Image_LateReg.png");
        public static ImageSource Image_Reentry = ImageSource.FromFile("Image_Reentry.png");
        public static ImageSource Image_Bounty = ImageSource.FromFile("Image_Bounty.png");
        public static ImageSource Image_DoubleUp = ImageSource.FromFile("Image_DoubleUp.png");
        public static ImageSource Image_Cup = ImageSource.FromFile("Image_Cup.png");
        public static ImageSource Image_User = ImageSource.FromFile("Image_User.png");
        public static ImageSource Image_Clock = ImageSource.FromFile("Image_Clock.png");
        public static ImageSource Image_TourneyR = ImageSource.FromFile("Image_TourneyR.png");
        public static ImageSource Image_TourneyA = ImageSource.FromFile("Image_TourneyA.png");

        /// <summary>A tapped view shrinks a little and comes back, as a press.</summary>
        public static async Task AnimationDoubleClickForTapGesture(View view)
        {
            // A null view is ignored, so a caller can pass a cast sender without checking it
            // first.
            if (view == null)
                return;
            // Sets Scale directly instead of animating it, so the view jumps to 90% and back after
            // 100 ms. Awaiting the task waits until the size is restored.
            view.Scale = 0.9;
            await Task.Delay(100);
            view.Scale = 1;
        }
    }
}
