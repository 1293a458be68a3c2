/*
 * Turns the menu textures assigned to this component into GUI styles and hands them to the code
 * that draws the menus. When Unity calls Awake, it pairs each normal texture with its hover
 * texture, adding a selected texture for toggle-like controls. It then asks GUIStylesFactory for
 * an IGUIStyle of kind "HoverButton" or "SelectedButton" and keeps the result in a private field.
 * Every getter returns the GUIStyle of one stored item, so the getters are usable only after Awake
 * has run; before that the style fields are null and a getter throws. NormalItem, at the end, is a
 * one-texture IGUIStyle that builds its style directly.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class MainMenuButtons : MonoBehaviour {
	/// <summary>
	/// Public texture fields come in Normal/Hover pairs; Awake passes each pair to the factory in
	/// that order, normal first and hover second.
	/// </summary>
	public Texture2D shareRankFbNormal;
	public Texture2D shareRankFbHover;
	
	public Texture2D specialEditionNormal;
	public Texture2D specialEditionHover;
	
	public Texture2D singlePlayerNormal;
	public Texture2D singlePlayerHover;
	
	public Texture2D multiPlayerNormal;
	public Texture2D multiPlayerHover;
	
	public Texture2D optionsNormal;
	public Texture2D optionsHover;
	
	public Texture2D helpNormal;
	public Texture2D helpHover;
	
	public Texture2D exitNormal;
	public Texture2D exitHover;

	public Texture2D tournamentNormal;
	public Texture2D tournamentHover;
	
	public Texture2D helpBackNormal;
	public Texture2D helpBackHover;

	public Texture2D helpNextNormal;
	public Texture2D helpNextHover;
	
	public Texture2D helpMenuNormal;
	public Texture2D helpMenuHover;
	
	public Texture2D playerApplyNormal;
	public Texture2D playerApplyHover;

	public Texture2D playerCancelNormal;
	public Texture2D playerCancelHover;

	/// <summary>
	/// The checkbox needs all four states, but Awake reads only the first three, as normal, hover
	/// and selected.
	/// </summary>
	public Texture2D checkboxNormal;
	public Texture2D checkboxHover;
	public Texture2D checkboxSelected;
	public Texture2D checkboxHoverSelected;

	/// <summary>
	/// Mission level textures are numbered 1 to 15, and Awake joins each NormalN with the HoverN of
	/// the same number.
	/// </summary>
	public Texture2D missionLevel1Normal;
	public Texture2D missionLevel2Normal;
	public Texture2D missionLevel3Normal;
	public Texture2D missionLevel4Normal;
	public Texture2D missionLevel5Normal;
	public Texture2D missionLevel6Normal;
	public Texture2D missionLevel7Normal;
	public Texture2D missionLevel8Normal;
	public Texture2D missionLevel9Normal;
	public Texture2D missionLevel10Normal;
	public Texture2D missionLevel11Normal;
	public Texture2D missionLevel12Normal;
	public Texture2D missionLevel13Normal;
	public Texture2D missionLevel14Normal;
	public Texture2D missionLevel15Normal;
	
	public Texture2D missionLevel1Hover;
	public Texture2D missionLevel2Hover;
	public Texture2D missionLevel3Hover;
	public Texture2D missionLevel4Hover;
	public Texture2D missionLevel5Hover;
	public Texture2D missionLevel6Hover;
	public Texture2D missionLevel7Hover;
	public Texture2D missionLevel8Hover;
	public Texture2D missionLevel9Hover;
	public Texture2D missionLevel10Hover;
	public Texture2D missionLevel11Hover;
	public Texture2D missionLevel12Hover;
	public Texture2D missionLevel13Hover;
	public Texture2D missionLevel14Hover;
	public Texture2D missionLevel15Hover;

	public Texture2D missionLevel2Passive;
	public Texture2D missionLevel3Passive;
	public Texture2D missionLevel4Passive;
	public Texture2D missionLevel5Passive;
	public Texture2D missionLevel6Passive;
	public Texture2D missionLevel7Passive;
	public Texture2D missionLevel8Passive;
	public Texture2D missionLevel9Passive;
	public Texture2D missionLevel10Passive;
	public Texture2D missionLevel11Passive;
	public Texture2D missionLevel12Passive;
	public Texture2D missionLevel13Passive;
	public Texture2D missionLevel14Passive;
	public Texture2D missionLevel15Passive;

	/// <summary>
	/// Each of the three tournament difficulty and ship choices gets its own normal/hover pair,
	/// matched by number in Awake.
	/// </summary>
	public Texture2D tournamentDifficulty1Normal;
	public Texture2D tournamentDifficulty2Normal;
	public Texture2D tournamentDifficulty3Normal;

	public Texture2D tournamentDifficulty1Hover;
	public Texture2D tournamentDifficulty2Hover;
	public Texture2D tournamentDifficulty3Hover;

	public Texture2D tournamentShip1Normal;
	public Texture2D tournamentShip2Normal;
	public Texture2D tournamentShip3Normal;

	public Texture2D tournamentShip1Hover;
	public Texture2D tournamentShip2Hover;
	public Texture2D tournamentShip3Hover;

	public Texture2D tournamentStartNormal;
	public Texture2D tournamentStartHover;
	
	public Texture2D tournamentCancelNormal;
	public Texture2D tournamentCancelHover;

	
	/// <summary>
	/// Declared in the order blue, green, yellow, red, but Awake fills the style array as green,
	/// yellow, red, blue, so array positions follow Awake and not this list.
	/// </summary>
	public Texture2D checkboxGroupShipColorsBlueNormal;
	public Texture2D checkboxGroupShipColorsBlueHover;
	public Texture2D checkboxGroupShipColorsBlueSelected;
	
	public Texture2D checkboxGroupShipColorsGreenNormal;
	public Texture2D checkboxGroupShipColorsGreenHover;
	public Texture2D checkboxGroupShipColorsGreenSelected;
	
	public Texture2D checkboxGroupShipColorsYellowNormal;
	public Texture2D checkboxGroupShipColorsYellowHover;
	public Texture2D checkboxGroupShipColorsYellowSelected;
	
	public Texture2D checkboxGroupShipColorsRedNormal;
	public Texture2D checkboxGroupShipColorsRedHover;
	public Texture2D checkboxGroupShipColorsRedSelected;

	/// <summary>
	/// The four game type groups (lifes, frags, points, time) fill positions 0 to 3 of the game
	/// type style array in this same order.
	/// </summary>
	public Texture2D checkboxGroupGameTypeLifesNormal;
	public Texture2D checkboxGroupGameTypeLifesHover;
	public Texture2D checkboxGroupGameTypeLifesSelected;
	
	public Texture2D checkboxGroupGameTypeFragsNormal;
	public Texture2D checkboxGroupGameTypeFragsHover;
	public Texture2D checkboxGroupGameTypeFragsSelected;
	
	public Texture2D checkboxGroupGameTypePointsNormal;
	public Texture2D checkboxGroupGameTypePointsHover;
	public Texture2D checkboxGroupGameTypePointsSelected;
	
	public Texture2D checkboxGroupGameTypeTimeNormal;
	public Texture2D checkboxGroupGameTypeTimeHover;
	public Texture2D checkboxGroupGameTypeTimeSelected;

	public Texture2D settingsApplyNormal;
	public Texture2D settingsApplyHover;
	
	public Texture2D settingsCancelNormal;
	public Texture2D settingsCancelHover;

	public Texture2D arrowLeftNormal;
	public Texture2D arrowLeftHover;
	
	public Texture2D arrowRightNormal;
	public Texture2D arrowRightHover;
	
	public Texture2D arrowUpNormal;
	public Texture2D arrowUpHover;

	public Texture2D arrowDownNormal;
	public Texture2D arrowDownHover;

	/// <summary>
	/// Paired by index: adNormals[i] goes with adHovers[i]. adNormals sets how many ad buttons
	/// exist, so adHovers must have at least as many entries.
	/// </summary>
	public Texture2D[] adNormals;
	public Texture2D[] adHovers;

	public Texture2D fbNormal;
	public Texture2D fbHover;
	
	public Texture2D twitterNormal;
	public Texture2D twitterHover;

	public Texture2D youtubeNormal;
	public Texture2D youtubeHover;
	
	public Texture2D rssNormal;
	public Texture2D rssHover;

	/// <summary>
	/// Every IGUIStyle field stays null until Awake assigns it; the public getters dereference
	/// these fields directly.
	/// </summary>
	private IGUIStyle shareRankFbButton;
  private IGUIStyle specialEditionButton;
	private IGUIStyle singlePlayerButton;
	private IGUIStyle multiPlayerButton;
	private IGUIStyle optionsButton;
	private IGUIStyle helpButton;
	private IGUIStyle exitButton;
	private IGUIStyle tournamentButton;


	private IGUIStyle mission1Button;
	private IGUIStyle mission2Button;
	private IGUIStyle mission3Button;
	private IGUIStyle mission4Button;
	private IGUIStyle mission5Button;
	private IGUIStyle mission6Button;
	private IGUIStyle mission7Button;
	private IGUIStyle mission8Button;
	private IGUIStyle mission9Button;
	private IGUIStyle mission10Button;
	private IGUIStyle mission11Button;
	private IGUIStyle mission12Button;
	private IGUIStyle mission13Button;
	private IGUIStyle mission14Button;
	private IGUIStyle mission15Button;

	private IGUIStyle tournamentButtonDifficulty1;
	private IGUIStyle tournamentButtonDifficulty2;
	private IGUIStyle tournamentButtonDifficulty3;

	private IGUIStyle tournamentButtonShip1;
	private IGUIStyle tournamentButtonShip2;
	private IGUIStyle tournamentButtonShip3;

	private IGUIStyle tournamentStartMissionButton;
	private IGUIStyle tournamentCancelButton;


	private IGUIStyle optionsApplyButton;
	private IGUIStyle optionsCancelButton;

	private IGUIStyle helpBackButton;
	private IGUIStyle helpNextButton;
	private IGUIStyle helpMenuButton;

	private IGUIStyle playerApplyButton;
	private IGUIStyle playerCancelButton;

	private IGUIStyle checkboxButton;

	/// <summary>
	/// Fixed at four slots, which Awake fills one by one at indexes 0 to 3; the group getters copy
	/// out all four.
	/// </summary>
	private IGUIStyle[] checkboxGroupShipColorsButtons = new IGUIStyle[4];
	private IGUIStyle[] checkboxGroupGameTypeButtons = new IGUIStyle[4];

	private IGUIStyle arrowLeftButton;
	private IGUIStyle arrowRightButton;
	private IGUIStyle arrowUpButton;
	private IGUIStyle arrowDownButton;
	
	/// <summary>
	/// Sized in Awake from adNormals.Length. With three ad textures the valid indexes are 0 to 2.
	/// </summary>
	private IGUIStyle[] adButtons;
	
	private IGUIStyle fbButton;
	private IGUIStyle twitterButton;
	private IGUIStyle youtubeButton;
	private IGUIStyle rssButton;
	
  /// <summary>
  /// Builds every style item in one pass. The texture fields must already be set, because an
  /// unassigned texture is passed to the factory as null. If adNormals itself is unassigned,
  /// reading its Length throws and the items after it are never built.
  /// </summary>
  public virtual void Awake () {

    // "HoverButton" items get a two-element array ordered normal then hover.
    shareRankFbButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {shareRankFbNormal, shareRankFbHover});

    specialEditionButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {specialEditionNormal, specialEditionHover});

		singlePlayerButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {singlePlayerNormal, singlePlayerHover});
    multiPlayerButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {multiPlayerNormal, multiPlayerHover});
    optionsButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {optionsNormal, optionsHover});
    helpButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {helpNormal, helpHover});
    exitButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {exitNormal, exitHover});

    tournamentButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentNormal, tournamentHover});


    // The first two missions use the three-state "SelectedButton" kind. Their hover texture is
    // passed twice, so the selected look matches the hover look.
    mission1Button = GUIStylesFactory.CreateInstance("SelectedButton", new Texture2D[] {missionLevel1Normal, missionLevel1Hover, missionLevel1Hover});
    mission2Button = GUIStylesFactory.CreateInstance("SelectedButton", new Texture2D[] {missionLevel2Normal, missionLevel2Hover, missionLevel2Hover});
    // Missions 3 to 15 use the plain two-state "HoverButton" kind.
    mission3Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel3Normal, missionLevel3Hover});
    mission4Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel4Normal, missionLevel4Hover});
    mission5Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel5Normal, missionLevel5Hover});
    mission6Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel6Normal, missionLevel6Hover});
    mission7Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel7Normal, missionLevel7Hover});
    mission8Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel8Normal, missionLevel8Hover});
    mission9Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel9Normal, missionLevel9Hover});
    mission10Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel10Normal, missionLevel10Hover});
    mission11Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel11Normal, missionLevel11Hover});
    mission12Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel12Normal, missionLevel12Hover});
    mission13Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel13Normal, missionLevel13Hover});
    mission14Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel14Normal, missionLevel14Hover});
    mission15Button = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {missionLevel15Normal, missionLevel15Hover});

    tournamentButtonDifficulty1 = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentDifficulty1Normal, tournamentDifficulty1Hover});
    tournamentButtonDifficulty2 = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentDifficulty2Normal, tournamentDifficulty2Hover});
    tournamentButtonDifficulty3 = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentDifficulty3Normal, tournamentDifficulty3Hover});

    tournamentButtonShip1 = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentShip1Normal, tournamentShip1Hover});
    tournamentButtonShip2 = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentShip2Normal, tournamentShip2Hover});
    tournamentButtonShip3 = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentShip3Normal, tournamentShip3Hover});

    tournamentStartMissionButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentStartNormal, tournamentStartHover});
    tournamentCancelButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {tournamentCancelNormal, tournamentCancelHover});

    // The options apply and cancel items are built from the settings textures;
    // GetSettingsApplyButton and GetSettingsCancelButton return them.
    optionsApplyButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {settingsApplyNormal, settingsApplyHover});
    optionsCancelButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {settingsCancelNormal, settingsCancelHover});

    playerApplyButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {playerApplyNormal, playerApplyHover});
    playerCancelButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {playerCancelNormal, playerCancelHover});

    helpBackButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {helpBackNormal, helpBackHover});
    helpNextButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {helpNextNormal, helpNextHover});
    helpMenuButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {helpMenuNormal, helpMenuHover});
    
    // "SelectedButton" items get a three-element array ordered normal, hover, selected.
    checkboxButton = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxNormal, checkboxHover, checkboxSelected});


    // Slot 0 is green, 1 yellow, 2 red and 3 blue. A caller that picks a ship color by array
    // position gets this order, so reordering these assignments changes which color each position
    // means.
    checkboxGroupShipColorsButtons[0] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupShipColorsGreenNormal, checkboxGroupShipColorsGreenHover, checkboxGroupShipColorsGreenSelected});

    checkboxGroupShipColorsButtons[1] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupShipColorsYellowNormal, checkboxGroupShipColorsYellowHover, checkboxGroupShipColorsYellowSelected});
    
    checkboxGroupShipColorsButtons[2] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupShipColorsRedNormal, checkboxGroupShipColorsRedHover, checkboxGroupShipColorsRedSelected});
    
    checkboxGroupShipColorsButtons[3] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupShipColorsBlueNormal, checkboxGroupShipColorsBlueHover, checkboxGroupShipColorsBlueSelected});
    

    // Slot 0 is lifes, 1 frags, 2 points and 3 time; this matches the order in which the game type
    // textures are declared.
    checkboxGroupGameTypeButtons[0] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupGameTypeLifesNormal, checkboxGroupGameTypeLifesHover, checkboxGroupGameTypeLifesSelected});
    

    checkboxGroupGameTypeButtons[1] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupGameTypeFragsNormal, checkboxGroupGameTypeFragsHover, checkboxGroupGameTypeFragsSelected});
    

    checkboxGroupGameTypeButtons[2] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupGameTypePointsNormal, checkboxGroupGameTypePointsHover, checkboxGroupGameTypePointsSelected});
    

    checkboxGroupGameTypeButtons[3] = GUIStylesFactory.CreateInstance("SelectedButton", 
      new Texture2D[] {checkboxGroupGameTypeTimeNormal, checkboxGroupGameTypeTimeHover, checkboxGroupGameTypeTimeSelected});
    
    arrowLeftButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {arrowLeftNormal, arrowLeftHover});
    arrowRightButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {arrowRightNormal, arrowRightHover});
    arrowUpButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {arrowUpNormal, arrowUpHover});
    arrowDownButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {arrowDownNormal, arrowDownHover});
    
    // The count comes from adNormals, and each adHovers[i] is read by the same index. For example,
    // 3 normals with 2 hovers throws IndexOutOfRangeException at i = 2, and that ends Awake before
    // the social buttons below are built.
    adButtons = new IGUIStyle[adNormals.Length];
    for (var i = 0; i < adButtons.Length; ++i)
      adButtons[i] = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {adNormals[i], adHovers[i]});
    
    // The four social link buttons are plain hover pairs, built after the ad loop, so a failure in
    // that loop leaves them null.
    fbButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {fbNormal, fbHover});
    twitterButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {twitterNormal, twitterHover});
    youtubeButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {youtubeNormal, youtubeHover});
    rssButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] {rssNormal, rssHover});
	}

  /// <summary>
  /// Returns the style of optionsApplyButton, which Awake built from the settingsApply textures.
  /// </summary>
  public virtual GUIStyle GetSettingsApplyButton() {
    return optionsApplyButton.GetStyle();
  }  

  public virtual GUIStyle GetSettingsCancelButton() {
    return optionsCancelButton.GetStyle();
	}

	public virtual GUIStyle GetTournamentStartButton() {
    return tournamentStartMissionButton.GetStyle();
  }

  /// <summary>
  /// Despite its name, this returns the style of tournamentCancelButton, built from the
  /// tournamentCancel textures.
  /// </summary>
  public virtual GUIStyle GetTournamentMainMenuButton() {
     return tournamentCancelButton.GetStyle();
	}

	public virtual GUIStyle GetShareRankFbButtonStyle() {
    return shareRankFbButton.GetStyle();
  }
  
  public virtual GUIStyle GetSpecialEditionButtonStyle() {
    return specialEditionButton.GetStyle();
  }
  
  public virtual GUIStyle GetSinglePlayerButtonStyle() {
    return singlePlayerButton.GetStyle();
	}

  public virtual GUIStyle GetTournamentButtonStyle() {
    return tournamentButton.GetStyle();
  }

  public virtual GUIStyle GetMultiPlayerButtonStyle() {
    return multiPlayerButton.GetStyle();
  }

  /// <summary>
  /// Mission 1 and mission 2 styles come from three-state items, while the later missions come from
  /// two-state hover items.
  /// </summary>
  public virtual GUIStyle GetMission1ButtonStyle() {
    return mission1Button.GetStyle();
  }

  public virtual GUIStyle GetMission2ButtonStyle() {
    return mission2Button.GetStyle();
  }

  public virtual GUIStyle GetMission3ButtonStyle() {
    return mission3Button.GetStyle();
  }

  public virtual GUIStyle GetMission4ButtonStyle() {
    return mission4Button.GetStyle();
  }

  public virtual GUIStyle GetMission5ButtonStyle() {
    return mission5Button.GetStyle();
  }

  public virtual GUIStyle GetMission6ButtonStyle() {
    return mission6Button.GetStyle();
  }

  public virtual GUIStyle GetMission7ButtonStyle() {
    return mission7Button.GetStyle();
  }

  public virtual GUIStyle GetMission8ButtonStyle() {
    return mission8Button.GetStyle();
  }

  public virtual GUIStyle GetMission9ButtonStyle() {
    return mission9Button.GetStyle();
  }

  public virtual GUIStyle GetMission10ButtonStyle() {
    return mission10Button.GetStyle();
  }

  public virtual GUIStyle GetMission11ButtonStyle() {
    return mission11Button.GetStyle();
  }

  public virtual GUIStyle GetMission12ButtonStyle() {
    return mission12Button.GetStyle();
  }

  public virtual GUIStyle GetMission13ButtonStyle() {
    return mission13Button.GetStyle();
  }

  public virtual GUIStyle GetMission14ButtonStyle() {
    return mission14Button.GetStyle();
  }

  public virtual GUIStyle GetMission15ButtonStyle() {
    return mission15Button.GetStyle();
  }

  /// <summary>
  /// The difficulty and ship getters return the styles built from the matching numbered tournament
  /// textures.
  /// </summary>
  public virtual GUIStyle GetTournamentButtonDifficulty1() {
    return tournamentButtonDifficulty1.GetStyle();
  }
  
  public virtual GUIStyle GetTournamentButtonDifficulty2() {
    return tournamentButtonDifficulty2.GetStyle();
  }
  
  public virtual GUIStyle GetTournamentButtonDifficulty3() {
    return tournamentButtonDifficulty3.GetStyle();
  }

  public virtual GUIStyle GetTournamentShipButton1() {
    return tournamentButtonShip1.GetStyle();
  }
  
  public virtual GUIStyle GetTournamentShipButton2() {
    return tournamentButtonShip2.GetStyle();
  }
  
  public virtual GUIStyle GetTournamentShipButton3() {
    return tournamentButtonShip3.GetStyle();
  }

  public virtual GUIStyle GetOptionsButtonStyle() {
    return optionsButton.GetStyle();
  }

  public virtual GUIStyle GetHelpButtonStyle() {
    return helpButton.GetStyle();
  }
  
  public virtual GUIStyle GetExitButtonStyle() {
    return exitButton.GetStyle();
  }

 
  public virtual GUIStyle GetHelpBackButtonStyle() {
    return helpBackButton.GetStyle();
  }

  public virtual GUIStyle GetHelpNextButtonStyle() {
    return helpNextButton.GetStyle();
  }

  public virtual GUIStyle GetHelpMenuButtonStyle() {
    return helpMenuButton.GetStyle();
  }

  public virtual GUIStyle GetPlayerApplyButtonStyle() {
    return playerApplyButton.GetStyle();
  }
  
  public virtual GUIStyle GetPlayerCancelButtonStyle() {
    return playerCancelButton.GetStyle();
  }
  
  /// <summary>
  /// Returns the style of the single checkbox item built from the first three checkbox textures.
  /// </summary>
  public virtual GUIStyle GetCheckboxButtonStyle() {
    return checkboxButton.GetStyle();
  }

  /// <summary>
  /// Builds a new array on each call, asking each stored item for its style in slot order. With the
  /// four slots set in Awake, index 0 is green and index 3 is blue.
  /// </summary>
  public virtual GUIStyle[] GetCheckboxGroupShipColorsButtonStyles() {
    var result = new GUIStyle[checkboxGroupShipColorsButtons.Length];
    for (var i = 0; i < result.Length; ++i)
      result[i] = checkboxGroupShipColorsButtons[i].GetStyle();
    
    return result;
  }

  /// <summary>
  /// Same copying as the ship color getter: a fresh array of four styles, from lifes at index 0 to
  /// time at index 3.
  /// </summary>
  public virtual GUIStyle[] GetCheckboxGroupGameTypeButtonStyles() {
    var result = new GUIStyle[checkboxGroupGameTypeButtons.Length];
    for (var i = 0; i < result.Length; ++i)
      result[i] = checkboxGroupGameTypeButtons[i].GetStyle();
    
    return result;
  }

  public virtual GUIStyle GetArrowLeftButtonStyle() {
    return arrowLeftButton.GetStyle();
  }
  
  public virtual GUIStyle GetArrowRightButtonStyle() {
    return arrowRightButton.GetStyle();
  }
  
  public virtual GUIStyle GetArrowUpButtonStyle() {
    return arrowUpButton.GetStyle();
  }
  
  public virtual GUIStyle GetArrowDownButtonStyle() {
    return arrowDownButton.GetStyle();
  }
  
  /// <summary>
  /// The index must be between 0 and adNormals.Length - 1. Any other value makes the array access
  /// throw IndexOutOfRangeException.
  /// </summary>
  public virtual GUIStyle GetAdButtonStyle(int index) {
    return adButtons[index].GetStyle();
  }
  
  public virtual GUIStyle GetFbButtonStyle() {
    return fbButton.GetStyle();
  }
  
  public virtual GUIStyle GetTwitterButtonStyle() {
    return twitterButton.GetStyle();
  }
  
  public virtual GUIStyle GetYoutubeButtonStyle() {
    return youtubeButton.GetStyle();
  }
  
  public virtual GUIStyle GetRssButtonStyle() {
    return rssButton.GetStyle();
  }

}

/// <summary>
/// An IGUIStyle built from a single texture that serves only as the normal-state background, with
/// no hover or selected state.
/// </summary>
[Serializable]
public class NormalItem : IGUIStyle {
  private readonly Texture2D normalTexture;
  private readonly GUIStyle guiStyle;
  
  /// <summary>
  /// Creates the GUIStyle once, here, with every setting at its default except the normal
  /// background.
  /// </summary>
  public NormalItem(Texture2D normalTexture) {
    this.normalTexture = normalTexture;
    guiStyle = new GUIStyle();
    guiStyle.normal.background = normalTexture;
  }

  /// <summary>
  /// Returns the same GUIStyle object on every call, so a change a caller makes to it shows up for
  /// later callers too.
  /// </summary>
  public virtual GUIStyle GetStyle() {
    return guiStyle;
  }
}
