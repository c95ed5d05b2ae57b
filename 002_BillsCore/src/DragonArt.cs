/*
 * Produces the dragon picture as one SVG string: Svg concatenates the gradient and filter
 * definitions, the body, the face picked by mood, and the coin, in that order. SVG paints later
 * elements over earlier ones, so this order decides what covers what: the face sits on the head
 * and the coin sits over the belly. Width and height only set the displayed size, while the fixed
 * viewBox keeps every fragment here in one shared coordinate space.
 */
namespace Bills.Core;

/// <summary>
/// The dragon drawing as SVG markup, for UI frames that render it through a
/// WebView (the phone app) and so can't take a XAML path directly.
/// </summary>
public static class DragonArt
{
    /// <summary>
    /// Paint servers and the glow filter that Body and Coin refer to by id through url(#dm...).
    /// dmSilver uses userSpaceOnUse from y 40 to 222, so every silver shape shares one
    /// top-to-bottom shade across the whole drawing rather than each shape getting its own. The
    /// filter region is widened by 60% on each side so the 7-unit blur isn't cut off at the wing's
    /// bounding box.
    /// </summary>
    private const string Defs = """
        <defs>
          <linearGradient id="dmSilver" gradientUnits="userSpaceOnUse" x1="0" y1="40" x2="0" y2="222">
            <stop offset="0" stop-color="#f4f7fa"/><stop offset="0.6" stop-color="#ccd4dc"/><stop offset="1" stop-color="#a3adb9"/>
          </linearGradient>
          <linearGradient id="dmWing" x1="0" y1="0" x2="1" y2="1">
            <stop offset="0" stop-color="#c4fcff"/><stop offset="0.45" stop-color="#3fdcf7"/><stop offset="1" stop-color="#0a8cc6"/>
          </linearGradient>
          <filter id="dmGlow" x="-60%" y="-60%" width="220%" height="220%"><feGaussianBlur stdDeviation="7"/></filter>
          <radialGradient id="dmCoin" cx="0.4" cy="0.35" r="0.7">
            <stop offset="0" stop-color="#fff1a8"/><stop offset="0.55" stop-color="#ffd23f"/><stop offset="1" stop-color="#e0a91f"/>
          </radialGradient>
        </defs>
        """;

    /// <summary>
    /// The wing outline as bare path data, the same d value the glow and the filled wing in Body
    /// use.
    /// </summary>
    private const string Wing =
        "M98 122 C 86 78, 62 50, 30 44 C 38 58, 34 70, 26 78 C 40 78, 46 88, 46 96 C 58 92, 66 98, 66 108 C 76 104, 86 110, 88 124 Z";

    /// <summary>
    /// The blurred copy of the wing comes first so it lies beneath everything. The tail is stroked
    /// twice along the same path, 22 wide in the dark colour and then 15 wide in light, leaving a
    /// 3.5-unit outline on each side. Inside the group every shape inherits the dark outline; the
    /// head and snout are then drawn again outside the group with no stroke, covering the inner
    /// half of their 7-wide outlines so the two read as one shape where they overlap.
    /// </summary>
    private const string Body = """
        <path d="M98 122 C 86 78, 62 50, 30 44 C 38 58, 34 70, 26 78 C 40 78, 46 88, 46 96 C 58 92, 66 98, 66 108 C 76 104, 86 110, 88 124 Z" fill="#5ff4ff" opacity="0.9" filter="url(#dmGlow)"/>
        <g stroke="#3e4a56" stroke-width="3.5" stroke-linejoin="round" stroke-linecap="round">
          <path d="M78 196 C 36 204, 18 170, 34 146 C 42 134, 40 122, 30 118" fill="none" stroke-width="22"/>
          <path d="M78 196 C 36 204, 18 170, 34 146 C 42 134, 40 122, 30 118" fill="none" stroke="#b8c1cb" stroke-width="15"/>
          <path d="M30 118 L14 112 L22 96 L38 110 Z" fill="#2fb4e0"/>
          <path d="M98 122 C 86 78, 62 50, 30 44 C 38 58, 34 70, 26 78 C 40 78, 46 88, 46 96 C 58 92, 66 98, 66 108 C 76 104, 86 110, 88 124 Z" fill="url(#dmWing)" stroke="#0b6a94"/>
          <path d="M94 116 C 80 84, 62 64, 40 56" fill="none" stroke="#0b6a94" stroke-width="2.5"/>
          <path d="M90 118 C 76 98, 62 90, 48 92" fill="none" stroke="#0b6a94" stroke-width="2"/>
          <path d="M66 140 L60 124 L76 132 Z M74 122 L72 104 L86 116 Z M86 106 L88 88 L100 102 Z" fill="#2fb4e0"/>
          <ellipse cx="112" cy="160" rx="52" ry="50" fill="url(#dmSilver)"/>
          <ellipse cx="88" cy="207" rx="20" ry="11" fill="#b8c1cb"/>
          <ellipse cx="142" cy="209" rx="20" ry="11" fill="#b8c1cb"/>
          <path d="M104 86 L84 74 L100 102 Z" fill="#2fb4e0"/>
          <path d="M118 66 L106 36 L130 58 Z" fill="#fbfcfd"/>
          <path d="M140 60 L140 30 L156 56 Z" fill="#fbfcfd"/>
          <ellipse cx="140" cy="92" rx="42" ry="35" fill="url(#dmSilver)" stroke-width="7"/>
          <ellipse cx="170" cy="104" rx="26" ry="18" fill="url(#dmSilver)" stroke-width="7"/>
        </g>
        <ellipse cx="140" cy="92" rx="42" ry="35" fill="url(#dmSilver)"/>
        <ellipse cx="170" cy="104" rx="26" ry="18" fill="url(#dmSilver)"/>
        <ellipse cx="124" cy="70" rx="12" ry="5" transform="rotate(-25 124 70)" fill="#ffffff" opacity="0.75"/>
        <circle cx="186" cy="97" r="2.3" fill="#6a7684"/>
        <circle cx="193" cy="101" r="2.3" fill="#6a7684"/>
        """;

    /// <summary>
    /// The coin spans x 84 to 164, and the two rotated silver ellipses at x 88 and 160 sit over its
    /// left and right rims because they come after the circles. The pound sign is centred with a
    /// middle anchor and a central baseline at y 168, two units below the coin's centre.
    /// </summary>
    private const string Coin =
        """
        <circle cx="124" cy="166" r="40" fill="url(#dmCoin)" stroke="#a8761a" stroke-width="5"/>
        <circle cx="124" cy="166" r="31" fill="none" stroke="#c9971c" stroke-width="3"/>
        <text x="124" y="168" text-anchor="middle" dominant-baseline="central" font-family="Segoe UI, Roboto, Arial, sans-serif" font-weight="800" font-size="46" fill="#8a5a12">£</text>
        <g stroke="#3e4a56" stroke-width="3" fill="url(#dmSilver)">
          <ellipse cx="88" cy="160" rx="11" ry="15" transform="rotate(-20 88 160)"/>
          <ellipse cx="160" cy="158" rx="11" ry="15" transform="rotate(20 160 158)"/>
        </g>
        """;

    /// <summary>
    /// The same eye markup that the default face uses.
    /// </summary>
    private const string OpenEye =
        """
        <circle cx="139" cy="84" r="12.5" fill="#ffffff" stroke="#3e4a56" stroke-width="3"/>
        <circle cx="142" cy="86" r="7" fill="#2b2b2b"/>
        <circle cx="145" cy="82.5" r="2.6" fill="#ffffff"/>
        """;

    /// <summary>
    /// The same cheek ellipse that the Asleep and default faces begin with.
    /// </summary>
    private const string Blush =
        """<ellipse cx="154" cy="106" rx="8" ry="4.5" fill="#f28a6b" opacity="0.7"/>""";

    /// <summary>
    /// Worried and Asleep have their own markup; any other Mood value gets the default open-eyed
    /// smile.
    /// </summary>
    private static string Face(Mood m) => m switch
    {
        Mood.Worried =>
        """
        <circle cx="139" cy="84" r="12.5" fill="#ffffff" stroke="#3e4a56" stroke-width="3"/>
        <circle cx="139" cy="89" r="6.5" fill="#2b2b2b"/>
        <circle cx="141.5" cy="86" r="2.2" fill="#ffffff"/>
        <path d="M126 66 Q 135 64 141 59 Q 146 56 152 57" fill="none" stroke="#3e4a56" stroke-width="3.5" stroke-linecap="round"/>
        <path d="M160 117 Q 165 112 170 117 Q 175 122 180 117 Q 184 113 188 116" fill="none" stroke="#3e4a56" stroke-width="3.5" stroke-linecap="round"/>
        <path d="M110 58 C 103 70, 103 77, 110 79 C 117 77, 117 70, 110 58 Z" fill="#9be9ff" stroke="#0b6a94" stroke-width="2"/>
        """,
        Mood.Asleep =>
        """
        <ellipse cx="154" cy="106" rx="8" ry="4.5" fill="#f28a6b" opacity="0.7"/><path d="M128 85 Q 139 95 150 85" fill="none" stroke="#3e4a56" stroke-width="3.5" stroke-linecap="round"/>
        <path d="M163 115 Q 173 121 183 114" fill="none" stroke="#3e4a56" stroke-width="3.5" stroke-linecap="round"/>
        <path d="M192 54 h12 l-12 13 h12 M210 30 h9 l-9 10 h9" fill="none" stroke="#2fb4e0" stroke-width="3.5" stroke-linecap="round" stroke-linejoin="round"/>
        """,
        _ =>
        """
        <ellipse cx="154" cy="106" rx="8" ry="4.5" fill="#f28a6b" opacity="0.7"/><circle cx="139" cy="84" r="12.5" fill="#ffffff" stroke="#3e4a56" stroke-width="3"/>
        <circle cx="142" cy="86" r="7" fill="#2b2b2b"/>
        <circle cx="145" cy="82.5" r="2.6" fill="#ffffff"/><path d="M160 115 Q 173 124 188 113" fill="none" stroke="#3e4a56" stroke-width="3.5" stroke-linecap="round"/>
        """,
    };

    /// <summary>The full SVG markup for one mood, viewBox cropped to the drawing.</summary>
    public static string Svg(Mood m, int width = 96, int height = 89) =>
        $"""<svg viewBox="2 18 226 210" width="{width}" height="{height}" xmlns="http://www.w3.org/2000/svg">{Defs}{Body}{Face(m)}{Coin}</svg>""";
}
