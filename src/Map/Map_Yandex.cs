/*
 * Returns the string MapStrings.strYandex with every MapStrings.strYandexLang replaced by en-EN
 * when the configured language equals MapStrings.strEng, or by ru-RU otherwise.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace GPSPlayer.Map
{
    class Map_Yandex : Map
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetHtmlDocument()
        {
            String lang = SettingConfig.instance.Language == MapStrings.strEng ? "en-EN" : "ru-RU";
            return MapStrings.strYandex.Replace(MapStrings.strYandexLang, lang);
        }
    }
}
