using System;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using Xamarin.Forms;

namespace CallaLio.Views.GlobalTournaments
{
	public partial class RummyTournamentGameDetails : global::Xamarin.Forms.ContentPage
	{
		/// <summary>
		/// Handles the status button for every tournament state. The balance checks run only for
		/// Register and gate its popup; the Unregister and Take Seat blocks below are checked
		/// afterwards on their own.
		/// </summary>
		private async void OnBtnTournamentStatus(global::Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				await RummyObserveTableButton.ScaleTo(0.6, 100, null);
				await RummyObserveTableButton.ScaleTo(1, 100, null);

				// Only for Register: a zero or negative balance is rejected before parsing, so a
				// zero entry fee still needs a positive balance.
				if (App.objMainUserViewModel.TournamentState == "Register" && App.objMainUserViewModel.PlayerChip > 0)
				{
					if (float.TryParse(vm.entryFee, out var fee))
					{
						if (App.objMainUserViewModel.PlayerChip >= fee)
						{
							if (App.objMainUserViewModel.TournamentState == "Register")
							{
								RummyRegTournament ObjRummyRegTournament = new RummyRegTournament(App.objMainUserViewModel.TourListData);
								await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjRummyRegTournament);
							}
						}
						else
						{
							CustomToast.ShortMessage("Not enough balance.");
						}
					}
					else
					{
						CustomToast.ShortMessage("Invalid entry fee format.");
					}
				}
				else if (App.objMainUserViewModel.TournamentState == "Register")
				{
					CustomToast.ShortMessage("Not enough balance.");
				}


				// The balance checks above skip this state, so a player can always unregister
				// whatever their chip count.
				if (App.objMainUserViewModel.TournamentState == "Unregister")
				{
					App.objMainUserViewModel.TourInfo = App.objMainUserViewModel.TourListData;
					ObjRummyUnregTournament = new RummyUnRegTournament(App.objMainUserViewModel.TourInfo);
					await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjRummyUnregTournament);
				}

				if (App.objMainUserViewModel.TournamentState == "Take Seat")
				{
					// Failures while building the table data or navigating are swallowed here and
					// never reach the trace log below.
					try
					{
						CreateRummyTable rummyTableData = new CreateRummyTable
						{
							TournamentId = Convert.ToString(RummyTourneyUpdatedData.TournamentId),
							TableName = Convert.ToString(RummyTourneyUpdatedData.TableName),
							GameID = "17",
							TableID = Convert.ToInt32(RummyTourneyUpdatedData.TableId),
							MaxPlayers = 6,
							GameIP = ModCommon.TourneyGameIP,
							GamePort = ModCommon.TourneyGamePort,
							MoneyType = Convert.ToString(RummyTourneyUpdatedData.MoneyType),
							TournamentEntryFee = Convert.ToString(RummyTourneyUpdatedData.EntryFee),
							TournamentName = Convert.ToString(RummyTourneyUpdatedData.TournamentName),
							TournamentPrice = Convert.ToString(RummyTourneyUpdatedData.PrizeValue),
						};

						// The modal is closed before the table is created and shown, so the table
						// is not opened beneath this page.
						await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
						ModCommon.ImplemultiTable.NotifyMultiGameTableControl(rummyTableData);
						Xamarin.Forms.MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ShowTableGameTable", true);
					}
					catch (Exception)
					{
					}
				}

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog(string.Format("Error TourneyGameLobby-OnBtnTournamentStatus: {0}", ex.Message));
			}
		}
	}
}
