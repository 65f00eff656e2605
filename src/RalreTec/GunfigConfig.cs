/*
 * Creates the mod's Gunfig menu, titled with the log name in red when the hex color parses and in
 * grey otherwise. It adds two restart-only toggles, with the bracelet toggle defaulting off and
 * the Violet Guon Stone toggle on. ShopManager reads both through _Gunfig, which stays null until
 * Init runs.
 */
namespace RalreTec
{
    using Gunfiguration;   //Runtime in-game modif of customizable mods.
    using UnityEngine;     //Color
    using CyroTor; //ItemPack0
    
    public static class GunfigConfig
    {
        //Gunfig  id
        public static string Jammed_Bracelet_GunfigInclusionToggle        = "Enable Death Band";
        /// <summary>
        /// Each string is both the label shown in the menu and the key passed to Enabled, so
        /// changing it changes the lookup too.
        /// </summary>
        public static string Violet_Guon_Stone_GunfigShopTableToggle      = "Shop round tables can have Violet Guon Stones";
          
        //[Gunfig]Variables
        internal static Gunfig _Gunfig = null;
        
        public static void Init()
        {
            // 204/255 per channel, the same grey as the #CCCCCC text color, since hex CC is 204.
            Color greyish = new Color(204f / 255f, 204f / 255f, 204f / 255f);    //inherit color
            
            /*Custom Color def*/
            Color customRed;
            // #CC0000 parses to (204, 0, 0); the grey title is used only if parsing fails.
            if (ColorUtility.TryParseHtmlString(ItemPack0.NAME_TEXT_COLOR, out customRed))
            {
                ColorUtility.TryParseHtmlString(ItemPack0.NAME_TEXT_COLOR, out customRed);
            
                /*Gunfig Instanced - Custom Text Color*/
                _Gunfig = Gunfig.Get(GunfigHelpers.WithColor(ItemPack0.LOGNAME, customRed));
            }
            else
            {
                /*Gunfig Instanced - Default Text Color*/
                _Gunfig = Gunfig.Get(GunfigHelpers.WithColor(ItemPack0.LOGNAME, greyish));
            }
            
            /*Bracelet*/
            _Gunfig.AddToggle(Jammed_Bracelet_GunfigInclusionToggle,        false,  null, null, Gunfig.Update.OnRestart);
            
            /*Violet Guon Stone*/
            _Gunfig.AddToggle(Violet_Guon_Stone_GunfigShopTableToggle,      true,   null, null, Gunfig.Update.OnRestart);
        }
    }
}
