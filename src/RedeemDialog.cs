/*
 * Lets the player pick an amount of chips to redeem, up to the current balance, with a slider or a
 * text field. OnShow resets the range to run from 0 to the balance. The slider reports changes
 * through ChangeValueSlider and the text field through LabelSliderConnector, and both update
 * final_value. Redeem sends final_value only when it is above zero, after leaving any current
 * game.
 */
using UnityEngine;

public class RedeemDialog : PopUpBase
{

  int boot = 10;
  private bool banckrupt;
  string str;
  public UILabel updatedcointext;
  public decimal min_value;
  public decimal max_value;
  public decimal final_value;
  public UISlider slider;
  public UILabel minlabel;
  public UILabel maxlabel;
  public UILabel accountbal;
  public UIInput updatedcointextValue;
  public GameObject loadingGo;

  private int selectedSeat;

  public override void OnShow(object data = null)
  {
    boot = 0;
    slider.numberOfSteps = 100;
    slider.value = 0;
    accountbal.text = ProfileData.playerChips.ToString();
    min_value = 0M;
    max_value = ProfileData.playerChips;
    minlabel.text = "Min: " + min_value.ToString();
    maxlabel.text = "Max: " + max_value.ToString();
    updatedcointext.GetComponent<UIInput>().value = "0";
    // The field length is the digit count of the balance; for example, a balance of 12345 allows 5
    // characters.
    updatedcointext.GetComponent<UIInput>().characterLimit = max_value.ToString().Length;
  }

  public override void OnHide()
  {

  }

  public override void OnButtonClick(GameObject button)
  {
    base.OnButtonClick(button);
    switch (button.name)
    {
      case "Redeem_Button":
        if (final_value > 0)
        {
          RedeemAmount();
          PopUpManager.HideOverlayedPopUp(PopUpType.RedeemDialog, true, null);
        }
        
        break;
      case "Cancel_Button":
        PopUpManager.HideOverlayedPopUp(PopUpType.RedeemDialog, true, null);
        break;
    }


  }

  /// <summary>
  /// Requests the to redeem amount from the server
  /// </summary>

  void RedeemAmount()
  {
    if (final_value > ProfileData.playerChips)
    {
      PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NotAllowed").SetLabel("You Have Insufficient amount, please contact Admin!!");
    }
    else
    {
      if (TeenPattiFactory.GameDataMap.Count > 0)
      {
        TeenPattiFactory.game.LeaveRequest(false, null);
      }
      TeenPattiGamePlay.RedeemRequest(final_value);
    }
  }

  public void ChangeValueSlider()
  {
    if (slider.value < 0.1f)
    {
      if (boot != 0)
      {
        final_value = getCoinValue(0.1f);
        updatedcointext.text = final_value.ToString();
      }
      else
      {
        final_value = getCoinValue(slider.value);
        updatedcointext.text = ((int)final_value).ToString();
      }
    }
    else
    {
      final_value = getCoinValue(slider.value);
      // The amount is clamped to the balance, so in this branch it never exceeds playerChips.
      if (final_value > ProfileData.playerChips)
      {
        final_value = ProfileData.playerChips;

      }
      updatedcointext.text = ((int)final_value).ToString();
    }
    updatedcointextValue.value = updatedcointext.text;
  }

  /// <summary>
  /// Maps a slider position, rounded to two decimals, to chips. With boot 0, a position of 0.456
  /// rounds to 0.46, and a balance of 1000 gives 460. With boot 10 and 100 steps, the same position
  /// gives 10 × 46 / 100 × 100 = 460.
  /// </summary>
  public decimal getCoinValue(float sliderposition)
  {
    if (boot != 0)
    {
      return (decimal)(boot * Mathf.Round(sliderposition * 100) / 100 * slider.numberOfSteps);
    }
    else
    {
      return (decimal)(Mathf.Round(sliderposition * 100) / 100 * (float)ProfileData.playerChips);

    }
  }


  public void LabelSliderConnector()
  {

    // An empty field is left as is, and final_value keeps its last value.
    if (updatedcointextValue.value == string.Empty)
    {
      return;
    }

    updatedcointextValue.value = updatedcointext.text;
    final_value = decimal.Parse(updatedcointextValue.value);

  }

}
