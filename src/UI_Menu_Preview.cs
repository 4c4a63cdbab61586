public class UI_Menu_Preview : UIBase
{
    // Whether the menu's fit preview models are shown at full size (read by UI_Menu_PreShow.RoleFitChange).
    public static bool isScale = true;
}
