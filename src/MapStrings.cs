/*
 * The strings of the Yandex map: the culture name stored for English, the names of the page's
 * script functions that clear, add to and finish the route, and the page itself, whose API
 * language is the token strYandexLang.
 */
namespace GPSPlayer
{
    internal static class MapStrings
    {
        internal const string strEng = "en";
        internal const string strClearRoute = "ClearPline";
        internal const string strAddRoute = "AddPline";
        internal const string strFinishRoute = "AddPlineEnd";
        internal const string strYandexLang = "{LANG}";

        internal const string strYandex = @"<!DOCTYPE html>
<html>
<head>
<meta charset=""utf-8"" />
<title>Yandex Map</title>
<style>html, body, #map { width: 100%; height: 100%; margin: 0; padding: 0; }</style>
<script src=""https://api-maps.yandex.ru/2.1/?lang={LANG}""></script>
<script>
var map, car, route, points = [];
function notify(name) {
    var e = document.createEvent('MessageEvent');
    e.initMessageEvent(name, true, false, '', '', '', window, null);
    document.dispatchEvent(e);
}
function AnFlyTo(lat, lon, time) { car.geometry.setCoordinates([Number(lat), Number(lon)]); }
function setMoveCenter(lat, lon, time) { map.setCenter([Number(lat), Number(lon)]); }
function ClearPline() { points = []; if (route) { map.geoObjects.remove(route); route = null; } }
function AddPline(lat, lon) { points.push([Number(lat), Number(lon)]); }
function AddPlineEnd() {
    route = new ymaps.Polyline(points, {}, { strokeColor: '#0000FF', strokeWidth: 4 });
    map.geoObjects.add(route);
    if (points.length > 0) map.setCenter(points[0]);
    notify('AddLineComplete');
}
ymaps.ready(function () {
    map = new ymaps.Map('map', { center: [55.76, 37.64], zoom: 15 });
    car = new ymaps.Placemark([55.76, 37.64]);
    map.geoObjects.add(car);
    notify('onJSLoaded');
});
</script>
</head>
<body><div id=""map""></div></body>
</html>";
    }
}
