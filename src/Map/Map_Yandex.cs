/*
 * Returns the string L.strYandex with every L.strYandexLang replaced by en-EN when the configured
 * language equals L.strEng, or by ru-RU otherwise.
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
            String lang = SettingConfig.instance.Language == L.strEng ? "en-EN" : "ru-RU";
            String str = L.strYandex;
            return str.Replace(L.strYandexLang, lang);
        }
    }
}
