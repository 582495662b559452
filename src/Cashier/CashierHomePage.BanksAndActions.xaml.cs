/*
 * Fills the withdraw-bank dropdown from bank-account JSON supplied by the view model `vm`, handles
 * picking and clearing a bank-document image, checks image size, and dispatches the cashier's
 * quick-action taps. `LoadSaveBankMenuSlide` reads the saved accounts into `vm.SavedBanksList` and
 * falls back to `LoadBankMenuSlide`. `LoadBankMenuSlide` parses the withdraw banks and then calls
 * back with null arguments to refresh only the status fields. Both methods share the
 * `DroupDownWithdrawBanks` control and `vm`, and each catches and logs its own exceptions through
 * `ModCommon.TraceLog`.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Cashier;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect.EventArgs;
using CallaLio.Models;
using Newtonsoft.Json.Linq;
using CallaLio.Models.BankAccounts;
using Xamarin.Essentials;
using CallaLio.Resources.Fonts;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using CallaLio.Models.Redeem;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using CallaLio.NativeControls;

namespace CallaLio.Views.Cashier
{
	public partial class CashierHomePage : ContentPage
	{
		public async void LoadBankMenuSlide(object objAllBanks)
		{
			try
			{
				DroupDownWithdrawBanks.IsVisible = true;
				if (objAllBanks != null)
				{
					var lstDropDownItems = new List<Menu.ItemDataSource>();
					JArray JArraydocuments = (JArray)objAllBanks;
					// The last element of the array is dropped before parsing, and the passed
					// `JArray` is changed in place, so a second call with the same instance loses
					// one more element. On an empty array `RemoveAt(-1)` throws, and the catch
					// below logs it.
					JArraydocuments.RemoveAt(JArraydocuments.Count - 1);
					for (int intLoop = 0; intLoop <= JArraydocuments.Count - 1; intLoop++)
					{
						JArray objBankDetails = (JArray)JArraydocuments[intLoop];
						var objBankdoc = new SelectedBanks();
						foreach (JProperty objProperty in objBankDetails)
						{
							switch (objProperty.Name)
							{
								case "BANK_ACC_ID":
									// A null account id becomes 0, while the other fields below
									// are left at their defaults when null.
									if (objProperty.Value.Type != JTokenType.Null)
										objBankdoc.BankAccountId = (int)objProperty.Value;
									else
										objBankdoc.BankAccountId = 0;
									break;
								case "ACC_NO":
									if (objProperty.Value.Type != JTokenType.Null)
										objBankdoc.AccountNo = objProperty.Value.ToString();
									break;
								// The address parts are joined with ", " in the order the
								// properties arrive. For example, "MG Road", null and "Pune" give
								// "MG Road, Pune".
								case "ACC_ADD1":
									if (objProperty.Value.Type != JTokenType.Null)
										objBankdoc.BranchAdd = objProperty.Value.ToString();
									break;
								case "ACC_ADD2":
									if (objProperty.Value.Type != JTokenType.Null)
										objBankdoc.BranchAdd += ", " + objProperty.Value.ToString();
									break;
								case "ACC_ADD3":
									if (objProperty.Value.Type != JTokenType.Null)
										objBankdoc.BranchAdd += ", " + objProperty.Value.ToString();
									break;
								case "BankName":
									if (objProperty.Value.Type != JTokenType.Null)
									{
										// When `GetBankImage` maps the name to "BankofIndia", a
										// fixed name and the `BankofIndia1` font are used.
										// Otherwise the raw name serves as both the name and the
										// font family.
										if (vm.GetBankImage(objProperty.Value.ToString()) == "BankofIndia")
										{
											objBankdoc.BankName = "BankOfIndia";
											objBankdoc.PrimaryFontFamily = BankofIndia1.BankofIndia;
										}
										else
										{
											objBankdoc.BankName = objProperty.Value.ToString();
											objBankdoc.PrimaryFontFamily = objProperty.Value.ToString();
										}
									}
									break;
								case "BRANCH_NAME":
									if (objProperty.Value.Type != JTokenType.Null)
										objBankdoc.BranchName = objProperty.Value.ToString();
									break;
								case "IFSC_CODE":
									if (objProperty.Value.Type != JTokenType.Null)
										objBankdoc.IFSCCode = objProperty.Value.ToString();
									break;
								default:
									break;
							}
						}
						lstDropDownItems.Add(objBankdoc);
					}
					DroupDownWithdrawBanks.IsVisible = true;
					// Clearing the source first means the control sees a change even when the same
					// list instance is assigned again.
					DroupDownWithdrawBanks.ItemDataSource = null;
					DroupDownWithdrawBanks.ItemDataSource = lstDropDownItems;
					// This is the status-only pass: with null arguments no accounts are added, and
					// only the status message and verified flag are read.
					LoadSaveBankMenuSlide(null, null);
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Cashier-LoadBankMenuSlide " + Convert.ToString(ex.Message));
			}
		}

		public async void OnTapSelectBank(object sender, EventArgs args)
		{
		}

		public async void LoadSaveBankMenuSlide(List<string> objCommandParameter, List<int> Index)
		{
			try
			{
				DroupDownWithdrawBanks.IsVisible = true;
				var objAllBankDetails = vm.GetJSONSaveBankDetails();
				if (objAllBankDetails != null)
				{
					var lstDropDownItems = new List<SelectedBanks>();
					JArray JArraydocuments = (JArray)objAllBankDetails;
					JArraydocuments.RemoveAt(JArraydocuments.Count - 1);
					for (int intLoop = 0; intLoop <= JArraydocuments.Count - 1; intLoop++)
					{
						JArray objBankDetails = (JArray)JArraydocuments[intLoop];
						var objBankdoc = new SelectedBanks();
						foreach (JProperty objProperty in objBankDetails)
						{
							switch (objProperty.Name)
							{
								case "BankAccounts":
									if (objProperty.Value.Type != JTokenType.Null)
									{
										var jtBankAccounts = (JObject)objProperty.Value;
										// Accounts are appended only when a non-empty parameter
										// list is passed. This method does not clear
										// `vm.SavedBanksList` beforehand.
										if (objCommandParameter != null && objCommandParameter.Count > 0)
										{
											var objBankdocNew = new SelectedBanks();
											objBankdocNew.BankAccountId = Convert.ToInt32(jtBankAccounts["BANK_ACC_ID"].ToString());
											// The indexer returns null for a missing key, so
											// `.Type` then throws. The outer catch logs it and
											// abandons the rest of the list.
											if (jtBankAccounts["ACC_NO"].Type != JTokenType.Null)
												objBankdocNew.AccountNo = jtBankAccounts["ACC_NO"].ToString();
											if (jtBankAccounts["ACC_ADD1"].Type != JTokenType.Null)
												objBankdocNew.BranchAdd = jtBankAccounts["ACC_ADD1"].ToString();
											if (jtBankAccounts["ACC_ADD2"].Type != JTokenType.Null)
												objBankdocNew.BranchAdd += ", " + jtBankAccounts["ACC_ADD2"].ToString();
											if (jtBankAccounts["ACC_ADD3"].Type != JTokenType.Null)
												objBankdocNew.BranchAdd += ", " + jtBankAccounts["ACC_ADD3"].ToString();
											if (jtBankAccounts["BankName"].Type != JTokenType.Null)
											{
												if (vm.GetBankImage(jtBankAccounts["BankName"].ToString()) == "BankofIndia")
													objBankdocNew.BankName = "BankOfIndia";
												else
													objBankdocNew.BankName = jtBankAccounts["BankName"].ToString();
											}
											if (jtBankAccounts["BRANCH_NAME"].Type != JTokenType.Null)
												objBankdocNew.BranchName = jtBankAccounts["BRANCH_NAME"].ToString();
											if (jtBankAccounts["IFSC_CODE"].Type != JTokenType.Null)
												objBankdocNew.IFSCCode = jtBankAccounts["IFSC_CODE"].ToString();
											vm.SavedBanksList.Add(objBankdocNew);
										}
									}
									break;
								case "STATUS_MSG":
									if (objProperty.Value.Type != JTokenType.Null)
										vm.BankAccountStatusMsg = objProperty.Value.ToString();
									break;
								case "IS_AUTHENTICATED_BANK_ACCOUNT":
									// The explicit bool cast throws if the value is not a boolean
									// token.
									if (objProperty.Value.Type != JTokenType.Null)
										vm.IsVerifiedBankAccount = (bool)objProperty.Value;
									break;
								default:
									break;
							}
						}
					}
					DroupDownWithdrawBanks.IsVisible = true;
					DroupDownWithdrawBanks.ItemDataSource = null;
					DroupDownWithdrawBanks.ItemDataSource = vm.SavedBanksList;
					// If no saved account is listed, or the saved details are null, the withdraw
					// bank details are loaded instead, except in the status-only pass with null
					// arguments.
					if (vm.SavedBanksList.Count == 0)
					{
						// This null check also stops the two methods from calling each other
						// without end.
						if (objCommandParameter != null)
							LoadBankMenuSlide(vm.GetJSONWithdrawBankDetails());
					}
					else if (vm.IsVerifiedBankAccount == false)
					{
						// An "UPLOAD KYC" status shows no message. Any other status of an
						// unverified account is shown as the withdraw message.
						if (vm.BankAccountStatusMsg != "UPLOAD KYC")
						{
							vm.IsShowWithdrawMsg = true;
							vm.WithdrawMsg = vm.BankAccountStatusMsg;
						}
					}
				}
				else if (objCommandParameter != null)
				{
					LoadBankMenuSlide(vm.GetJSONWithdrawBankDetails());
				}


			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Cashier-LoadSaveBankMenuSlide " + Convert.ToString(ex.Message));
			}


		}
		public void OnUploadBankDocImageClick(object sender, EventArgs args)
		{
			try
			{

				new ImageCropper
				{
					AspectRatioX = 0,
					AspectRatioY = 0,
					Success = (imageFile) =>
					{
						// The crop callback is marshalled to the main thread because it sets
						// view-model properties that the page displays.
						Device.BeginInvokeOnMainThread(() =>
						{
							try
							{
								if(Device.RuntimePlatform == Device.Android)
                                {
									// On Android the size is checked first, and the image is
									// accepted only if `GetFileSize` allows it. For example,
									// "/storage/x/doc.jpg" is stored under the name "doc.jpg".
									byte[] data = System.IO.File.ReadAllBytes(imageFile);
									double size = data.Length;
									if (GetFileSize(size))
									{
										vm.BankDocImg = ImageSource.FromFile(imageFile);
										var words = imageFile.Split('/');
										vm.BankDocPathName = words[words.Length - 1];
										vm.BankDocImageArray = System.IO.File.ReadAllBytes(imageFile);
									}
								}
								else if (Device.RuntimePlatform == Device.iOS)
                                {
									// On iOS no size check is made and the fixed name "BankDoc1"
									// is stored. On any other platform nothing is set.
									vm.BankDocImg = ImageSource.FromFile(imageFile);
									vm.BankDocPathName = "BankDoc1";
									vm.BankDocImageArray = System.IO.File.ReadAllBytes(imageFile);
								}
							}
							catch (Exception ex)
							{
								ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick[INNER] " + Convert.ToString(ex.Message));
							}

						});
					}
				}.Show(this);

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick " + Convert.ToString(ex.Message));
			}

		}
		public void OnDeleteBankDocImageClick(object sender, EventArgs args)
		{
			try
			{
				// The string converts implicitly to a file image source, showing the placeholder
				// again.
				vm.BankDocImg = (ImageSource)"AddFiles.png";
				if (vm.BankDocImageArray != null)
				{
					// The bytes are zeroed but the array itself stays assigned with its length
					// unchanged.
					Array.Clear(vm.BankDocImageArray, 0, vm.BankDocImageArray.Length);
				}
				vm.BankDocPathName = "";
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Cashier - OnDeleteBankDocImageClick " + Convert.ToString(ex.Message));
			}

		}

		async void OnActionPendingReq()
        {

		}

		/// <summary>
		/// Returns true unless the length is more than twice `maxSizeInBytes`. The ratio is rounded
		/// to two decimals before comparing. For example, a ratio of 2.004 formats as "2" and
		/// passes, while 2.006 formats as "2.01" and is rejected. If formatting or parsing throws,
		/// the result stays true.
		/// </summary>
		public bool GetFileSize(double legnth)
		{
			bool bRet = true;
			try
			{
				if (legnth >= maxSizeInBytes)
				{
					if (Convert.ToDouble(string.Format("{0:##.##}", legnth / maxSizeInBytes)) > 2.00)
					{
						bRet = false;
						// On rejection the message is shown both in the withdraw banner and as a
						// toast.
						vm.WithdrawMsg = "Please Select Document less than 2 MB";
						vm.IsShowWithdrawMsg = true;
						CustomToast.ShortMessage("Please Select Document less than 2 MB");
					}
				}

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Cashier-GetFileSize " + Convert.ToString(ex.Message));
			}
			return bRet;
		}

		async void OnQuickActionClick(object sender, EventArgs args)
		{
			try
			{
				// Dispatch depends on the tapped element's parameter string. If the args are not
				// `TouchCompletedEventArgs`, the null dereference below is caught by the outer
				// handler.
				var objQuickactionClick = args as TouchCompletedEventArgs;
				if (Convert.ToString(objQuickactionClick.Parameter) == "5000")
				{
					// Each preset amount is copied as its own string into `DepositAmount`.
					vm.DepositAmount = Convert.ToString(objQuickactionClick.Parameter);
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "10000")
				{
					vm.DepositAmount = Convert.ToString(objQuickactionClick.Parameter);
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "25000")
				{
					vm.DepositAmount = Convert.ToString(objQuickactionClick.Parameter);
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "50000")
				{
					vm.DepositAmount = Convert.ToString(objQuickactionClick.Parameter);
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "100000")
				{
					vm.DepositAmount = Convert.ToString(objQuickactionClick.Parameter);
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "SetTabADDBANK")
				{
					SetTabs("ADDBANK");
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "SAVEBANK")
				{
					// The old message is cleared before each server call so it does not linger
					// beside the new result.
					vm.WithdrawMsg = "";
					vm.IsShowWithdrawMsg = false;
					// Saving comes before fetching the list so that the new account is included in
					// what the dropdown shows.
					await vm.GetBankDetailsSave();
					await vm.GetSavedBanksList();
					DroupDownWithdrawBanks.ItemDataSource = vm.SavedBanksList;
					DroupDownWithdrawBanks.BindingContext = vm.SavedBanksList;
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "GETDEPOSIT")
				{
					vm.WithdrawMsg = "";
					vm.IsShowWithdrawMsg = false;
					await vm.GetDepositAmount();
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "REDEEMVIPPOINTS")
				{
					// The button and the redeem flag are turned off for the duration of the call.
					// They come back on only after it returns, so an exception jumps to the outer
					// catch and leaves the button disabled.
					btnRedeemVipPoints.IsEnabled = false;
					App.objMainUserViewModel.IsAllowRedeemvipChips = false;
					vm.WithdrawMsg = "";
					vm.IsShowWithdrawMsg = false;
					await vm.RedeemVIPPoints();
					// Setting the VIP chips to zero happens after the call finishes, with no check
					// of its outcome here.
					App.objMainUserViewModel.VIPChips = 0;
					btnRedeemVipPoints.IsEnabled = true;
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "SAVEKYCDOCUMENT")
				{
					try
					{
						vm.WithdrawMsg = "";
						vm.IsShowWithdrawMsg = false;
						await vm.SaveKycDocument();

					}
					catch (Exception ex)
					{
						ModCommon.TraceLog("Error Cashier-SAVEKYCDOCUMENT " + Convert.ToString(ex.Message));
					}
				}
				else if (Convert.ToString(objQuickactionClick.Parameter) == "OnBtnWITHDRAW")
				{
					try
					{
						vm.WithdrawMsg = "";
						vm.IsShowWithdrawMsg = false;
						await vm.GetCashOutAmount();
					}
					catch (Exception ex)
					{
						ModCommon.TraceLog("Error Cashier-ONBTNWITHDRAWClick " + Convert.ToString(ex.Message));
					}
				}


			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Cashier-OnQuickActionClick " + Convert.ToString(ex.Message));
			}

		}

		private async void OnChangeEmailId(object sender, EventArgs e)
		{
			await vm.ChangeEmailAddress();

		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
	}
}
