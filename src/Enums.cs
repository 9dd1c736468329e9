// The game's enums.

// The campaign has three names in the code: StoryMode, Adventure and Levels are one mode.
public enum GameMode { StoryMode, Custom, Multiplayer, Adventure = StoryMode, Levels = StoryMode }

public enum App_Stores { Google, IOS, Amazon }

public enum Custom_CameraType { Best, Freelook, Inputs, TopDown, Head }

public enum WhichGuiIsOpen { CanQuit, Between, InApp_Gui, Settings_Gui, SetUpArmy_Gui, Game_Gui, Shop_Gui, MultiplayerConnect_Gui, Pause_Gui, Message_Gui, Vip_Gui }

public enum LastPressed_AdButton { BonusGold, BonusArmy, EarnConsumableGameOver, EarnConsumableShop }

public enum BattleResult { Victory, Draw, Defeat }

public enum LevelDesign { None, Settings, Grassland, Desert, Snow, Castle }

public enum Army { None, Swordsman, Archer, Spearman, Cavalry, Catapult, Guard, FireDragon, Mage, Rider, IceDragon }

public enum QuadID { BackTop, BackBottom, FrontTop, FrontBottom }
