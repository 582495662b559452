/*
 * Builds a row of hand buttons and a points label, and passes button taps on as commands. Each
 * button starts hidden and stays hidden until UpdateButtons turns it on. A tap awaits the
 * CardOprationsCommand subscribers with that button's fixed command array. Points arrive as
 * {"POINT", n} through ObjCardOperations_UpdateButtonOperations.
 */
using CallaLio.UtilityClasses;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// The FINISH, DECLARE and DROP buttons under the hand, and the hand's points. A button
    /// shows only while it is on.
    /// </summary>
    public class CSTRummyButtonControl : ContentView
    {
        public int GameType;
        public event Func<string[], Task> CardOprationsCommand;
        readonly Button BtnFinish, BtnDeclare, BtnDrop;
        readonly Label LblPoints;

        public CSTRummyButtonControl()
        {
            BtnFinish = MakeButton("FINISH", new[] { "FINISH" });
            BtnDeclare = MakeButton("DECLARE", new[] { "DECLARE" });
            // Only DROP carries a second entry, so its command is {"DROP", "True"}. FINISH and
            // DECLARE send just their name.
            BtnDrop = MakeButton("DROP", new[] { "DROP", "True" });
            LblPoints = new Label { TextColor = Color.White, FontSize = 12, VerticalOptions = LayoutOptions.Center };
            // The row is right-aligned and reads points, DROP, FINISH, DECLARE from left to right.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children = { LblPoints, BtnDrop, BtnFinish, BtnDeclare }
            };
        }

        Button MakeButton(string text, string[] command)
        {
            var button = new Button { Text = text, IsVisible = false, FontSize = 11 };
            // The command array is captured once per button, so every tap of that button sends the
            // same array. With no subscriber a tap does nothing. A failing subscriber is logged
            // under the button's text, e.g. "Error CSTRummyButtonControl-DROP ...".
            button.Clicked += async (s, e) =>
            {
                try
                {
                    if (CardOprationsCommand != null)
                        await CardOprationsCommand(command);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error CSTRummyButtonControl-" + text + " " + ex.Message);
                }
            };
            return button;
        }

        /// <summary>Turns one button on or off, or all three for "".</summary>
        public void UpdateButtons(string name, bool on)
        {
            // Any other name, such as "POINT", changes nothing. "" sets all three buttons at once
            // through the chained assignment.
            switch (name)
            {
                case "":
                    BtnFinish.IsVisible = BtnDeclare.IsVisible = BtnDrop.IsVisible = on;
                    break;
                case "FINISH":
                    BtnFinish.IsVisible = on;
                    break;
                case "DECLARE":
                    BtnDeclare.IsVisible = on;
                    break;
                case "DROP":
                    BtnDrop.IsVisible = on;
                    break;
            }
        }

        /// <summary>{"POINT", n} shows the hand's points.</summary>
        public void ObjCardOperations_UpdateButtonOperations(string[] obj)
        {
            try
            {
                // A null array, or one shorter than two entries, throws inside the try and is only
                // logged. {"POINT", "42"} shows "Points : 42", and any other first entry is
                // ignored.
                if (obj[0] == "POINT")
                    LblPoints.Text = "Points : " + obj[1];
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTRummyButtonControl-UpdateButtonOperations " + ex.Message);
            }
        }
    }
}
