/*
 * Supplies colors from fixed palettes: a large list stored as color pairs, a second pair list, and
 * smaller seasonal lists that Awake copies out of the first. GetMainColor moves a static progress
 * counter by a skin-specific step and blends GameManager's main color toward the palette entry at
 * that position. GetBackgroundGradient picks the top and bottom pair whose first color's hash code
 * is nearest a seed color's hash code. The progress value is static, so every instance and every
 * palette shares it; Start seeds it at random. The seasonal arrays stay null until some instance's
 * Awake has run, so color queries must come after it.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {


	public Material mainMat;


	/// <summary>
	/// Target hue, saturation and value of the HSV cycle; SetHSVCycle advances them from their own
	/// previous values, so they carry over between cycles.
	/// </summary>
	public float toH;
	public float toS;
	public float toV;
	/// <summary>
	/// Start of the HSV cycle: random on a new cycle, otherwise the previous targets.
	/// </summary>
	public float fromH;
	public float fromS;
	public float fromV;
	public float crntH;
	public float crntS;
	public float crntV;
	/// <summary>
	/// Awake and SetHSVCycle both reset these to 1 and 0.
	/// </summary>
	public float colorStep;
	public float crntProgress;

	/// <summary>
	/// Each Step/Power pair feeds GetColor for one skin index in GetMainColor. Step is added to the
	/// shared progress on each call. Power is the blend factor from the game's main color toward
	/// the palette entry. With a step of 0.51, one palette entry is returned for about two calls in
	/// a row.
	/// </summary>
	public float russOrgColorStep = 0.51f;
	public float russOrgColorPower = 0.5f;
	public float spring_Step = 0.51f;
	public float spring_Power = 0.5f;
	public float summer_Step = 0.51f;
	public float summer_Power = 0.5f;
	public float autumn_Step = 0.51f;
	public float autumn_Power = 0.5f;
	public float winter_Step = 0.51f;
	public float winter_Power = 0.5f;
	/// <summary>
	/// The smaller step moves progress one entry about every 20 calls; GetMainColor uses it for
	/// skin 6 over the full palette and for skin 9. A power of 0.1 keeps the result at 90 percent
	/// main color and 10 percent palette entry.
	/// </summary>
	public float superlong_Step = 0.05f;
	public float superlong_Power = 0.1f;


	public Color ChristMasTrunkColor;
	public Color ChristMasTrunkColor2;
	public Color ChristMasTrunkColor3;




	/// <summary>
	/// Palette stored as consecutive pairs (even index, next index), written as 0-255 components.
	/// Dividing by 255 scales all four channels, so alpha ends at 1. SetUpCustomGradients copies
	/// pairs out of this list by index, reading up to index 361, so reordering or removing entries
	/// shifts those seasonal palettes.
	/// </summary>
	public static Color[] g_gradients = new Color[] {
		new Color(222,97,97, 255)/255,
		new Color(38,87,235, 255)/255,
		new Color(239,50,217, 255)/255,
		new Color(137,255,253, 255)/255,
		new Color(58,97,134, 255)/255,
		new Color(137,37,62, 255)/255,
		new Color(78,205,196, 255)/255,
		new Color(85,98,112, 255)/255,
		new Color(161,255,206, 255)/255,
		new Color(250,255,209, 255)/255,
		new Color(190,147,197, 255)/255,
		new Color(123,198,204, 255)/255,
		new Color(189,195,199, 255)/255,
		new Color(44,62,80, 255)/255,
		new Color(255,216,155, 255)/255,
		new Color(25,84,123, 255)/255,
		new Color(128,128,128, 255)/255,
		new Color(63,173,168, 255)/255,
		new Color(252,234,187, 255)/255,
		new Color(248,181,0, 255)/255,
		new Color(248,80,50, 255)/255,
		new Color(231,56,39, 255)/255,
		new Color(247,157,0, 255)/255,
		new Color(100,243,140, 255)/255,
		new Color(203,45,62, 255)/255,
		new Color(239,71,58, 255)/255,
		new Color(86,171,47, 255)/255,
		new Color(168,224,99, 255)/255,
		new Color(0,4,40, 255)/255,
		new Color(0,78,146, 255)/255,
		new Color(66,39,90, 255)/255,
		new Color(115,75,109, 255)/255,
		new Color(20,30,48, 255)/255,
		new Color(36,59,85, 255)/255,
		new Color(240,0,0, 255)/255,
		new Color(220,40,30, 255)/255,
		new Color(44,62,80, 255)/255,
		new Color(253,116,108, 255)/255,
		new Color(44,62,80, 255)/255,
		new Color(76,161,175, 255)/255,
		new Color(233,100,67, 255)/255,
		new Color(144,78,149, 255)/255,
		new Color(11,72,107, 255)/255,
		new Color(245,98,23, 255)/255,
		new Color(58,123,213, 255)/255,
		new Color(58,96,115, 255)/255,
		new Color(0,210,255, 255)/255,
		new Color(146,141,171, 255)/255,
		new Color(33,150,243, 255)/255,
		new Color(244,67,54, 255)/255,
		new Color(255,95,109, 255)/255,
		new Color(255,195,113, 255)/255,
		new Color(255,75,31, 255)/255,
		new Color(255,144,104, 255)/255,
		new Color(22,191,253, 255)/255,
		new Color(203,48,102, 255)/255,
		new Color(238,205,163, 255)/255,
		new Color(239,98,159, 255)/255,
		new Color(29,67,80, 255)/255,
		new Color(164,57,49, 255)/255,
		new Color(168,0,119, 255)/255,
		new Color(102,255,0, 255)/255,
		new Color(247,255,0, 255)/255,
		new Color(219,54,164, 255)/255,
		new Color(255,75,31, 255)/255,
		new Color(31,221,255, 255)/255,
		new Color(186,83,112, 255)/255,
		new Color(244,226,216, 255)/255,
		new Color(224,234,252, 255)/255,
		new Color(207,222,243, 255)/255,
		new Color(76,161,175, 255)/255,
		new Color(196,224,229, 255)/255,
		new Color(0,0,0, 255)/255,
		new Color(67,67,67, 255)/255,
		new Color(75,121,161, 255)/255,
		new Color(40,62,81, 255)/255,
		new Color(131,77,155, 255)/255,
		new Color(208,78,214, 255)/255,
		new Color(0,153,247, 255)/255,
		new Color(241,23,18, 255)/255,
		new Color(41,128,185, 255)/255,
		new Color(44,62,80, 255)/255,
		new Color(90,63,55, 255)/255,
		new Color(44,119,68, 255)/255,
		new Color(77,160,176, 255)/255,
		new Color(211,157,56, 255)/255,
		new Color(86,20,176, 255)/255,
		new Color(219,214,92, 255)/255,
		new Color(47,115,54, 255)/255,
		new Color(170,58,56, 255)/255,
		new Color(30,60,114, 255)/255,
		new Color(42,82,152, 255)/255,
		new Color(17,67,87, 255)/255,
		new Color(242,148,146, 255)/255,
		new Color(253,116,108, 255)/255,
		new Color(255,144,104, 255)/255,
		new Color(234,205,163, 255)/255,
		new Color(214,174,123, 255)/255,
		new Color(106,48,147, 255)/255,
		new Color(160,68,255, 255)/255,
		new Color(69,127,202, 255)/255,
		new Color(86,145,200, 255)/255,
		new Color(178,69,146, 255)/255,
		new Color(241,95,121, 255)/255,
		new Color(192,36,37, 255)/255,
		new Color(240,203,53, 255)/255,
		new Color(64,58,62, 255)/255,
		new Color(190,88,105, 255)/255,
		new Color(194,229,156, 255)/255,
		new Color(100,179,244, 255)/255,
		new Color(255,183,94, 255)/255,
		new Color(237,143,3, 255)/255,
		new Color(142,14,0, 255)/255,
		new Color(31,28,24, 255)/255,
		new Color(118,184,82, 255)/255,
		new Color(141,194,111, 255)/255,
		new Color(103,58,183, 255)/255,
		new Color(81,45,168, 255)/255,
		new Color(0,201,255, 255)/255,
		new Color(146,254,157, 255)/255,
		new Color(244,107,69, 255)/255,
		new Color(238,168,73, 255)/255,
		new Color(0,92,151, 255)/255,
		new Color(54,55,149, 255)/255,
		new Color(229,57,53, 255)/255,
		new Color(227,93,91, 255)/255,
		new Color(252,0,255, 255)/255,
		new Color(0,219,222, 255)/255,
		new Color(44,62,80, 255)/255,
		new Color(52,152,219, 255)/255,
		new Color(204,204,178, 255)/255,
		new Color(117,117,25, 255)/255,
		new Color(48,67,82, 255)/255,
		new Color(215,210,204, 255)/255,
		new Color(238,156,167, 255)/255,
		new Color(255,221,225, 255)/255,
		new Color(186,139,2, 255)/255,
		new Color(24,24,24, 255)/255,
		new Color(82,82,82, 255)/255,
		new Color(61,114,180, 255)/255,
		new Color(0,79,249, 255)/255,
		new Color(255,249,76, 255)/255,
		new Color(106,145,19, 255)/255,
		new Color(20,21,23, 255)/255,
		new Color(241,242,181, 255)/255,
		new Color(19,80,88, 255)/255,
		new Color(209,145,60, 255)/255,
		new Color(255,209,148, 255)/255,
		new Color(123,67,151, 255)/255,
		new Color(220,36,48, 255)/255,
		new Color(142,158,171, 255)/255,
		new Color(238,242,243, 255)/255,
		new Color(19,106,138, 255)/255,
		new Color(38,120,113, 255)/255,
		new Color(0,191,143, 255)/255,
		new Color(0,21,16, 255)/255,
		new Color(255,0,132, 255)/255,
		new Color(51,0,27, 255)/255,
		new Color(81,127,164, 255)/255,
		new Color(36,57,73, 255)/255,
		new Color(100,65,165, 255)/255,
		new Color(42,8,69, 255)/255,
		new Color(255,179,71, 255)/255,
		new Color(255,204,51, 255)/255,
		new Color(67,206,162, 255)/255,
		new Color(24,90,157, 255)/255,
		new Color(255,161,127, 255)/255,
		new Color(0,34,62, 255)/255,
		new Color(54,0,51, 255)/255,
		new Color(11,135,147, 255)/255,
		new Color(148,142,153, 255)/255,
		new Color(46,20,55, 255)/255,
		new Color(30,19,12, 255)/255,
		new Color(154,132,120, 255)/255,
		new Color(211,131,18, 255)/255,
		new Color(168,50,121, 255)/255,
		new Color(115,200,169, 255)/255,
		new Color(55,59,68, 255)/255,
		new Color(171,186,171, 255)/255,
		new Color(255,255,255, 255)/255,
		new Color(253,252,71, 255)/255,
		new Color(36,254,65, 255)/255,
		new Color(131,164,212, 255)/255,
		new Color(182,251,255, 255)/255,
		new Color(72,85,99, 255)/255,
		new Color(41,50,60, 255)/255,
		new Color(82,194,52, 255)/255,
		new Color(6,23,0, 255)/255,
		new Color(254,140,0, 255)/255,
		new Color(248,54,0, 255)/255,
		new Color(0,198,255, 255)/255,
		new Color(0,114,255, 255)/255,
		new Color(112,225,245, 255)/255,
		new Color(255,209,148, 255)/255,
		new Color(85,98,112, 255)/255,
		new Color(255,107,107, 255)/255,
		new Color(157,80,187, 255)/255,
		new Color(110,72,170, 255)/255,
		new Color(120,2,6, 255)/255,
		new Color(6,17,97, 255)/255,
		new Color(179,255,171, 255)/255,
		new Color(18,255,247, 255)/255,
		new Color(170,255,169, 255)/255,
		new Color(17,255,189, 255)/255,
		new Color(0,0,0, 255)/255,
		new Color(231,76,60, 255)/255,
		new Color(240,194,123, 255)/255,
		new Color(75,18,72, 255)/255,
		new Color(255,78,80, 255)/255,
		new Color(249,212,35, 255)/255,
		new Color(173,209,0, 255)/255,
		new Color(123,146,10, 255)/255,
		new Color(251,211,233, 255)/255,
		new Color(187,55,125, 255)/255,
		new Color(0,0,0, 255)/255,
		new Color(83,52,109, 255)/255,
		new Color(96,108,136, 255)/255,
		new Color(63,76,107, 255)/255,
		new Color(201,255,191, 255)/255,
		new Color(255,175,189, 255)/255,
		new Color(100,145,115, 255)/255,
		new Color(219,213,164, 255)/255,
		new Color(185,147,214, 255)/255,
		new Color(140,166,219, 255)/255,
		new Color(135,0,0, 255)/255,
		new Color(25,10,5, 255)/255,
		new Color(0,210,255, 255)/255,
		new Color(58,123,213, 255)/255,
		new Color(211,149,155, 255)/255,
		new Color(191,230,186, 255)/255,
		new Color(218,210,153, 255)/255,
		new Color(176,218,185, 255)/255,
		new Color(230,218,218, 255)/255,
		new Color(39,64,70, 255)/255,
		new Color(93,65,87, 255)/255,
		new Color(168,202,186, 255)/255,
		new Color(221,214,243, 255)/255,
		new Color(250,172,168, 255)/255,
		new Color(97,97,97, 255)/255,
		new Color(155,197,195, 255)/255,
		new Color(80,201,195, 255)/255,
		new Color(150,222,218, 255)/255,
		new Color(33,95,0, 255)/255,
		new Color(228,228,217, 255)/255,
		new Color(194,21,0, 255)/255,
		new Color(255,197,0, 255)/255,
		new Color(239,239,187, 255)/255,
		new Color(212,211,221, 255)/255,
		new Color(255,238,238, 255)/255,
		new Color(221,239,187, 255)/255,
		new Color(102,102,0, 255)/255,
		new Color(153,153,102, 255)/255,
		new Color(222,98,98, 255)/255,
		new Color(255,184,140, 255)/255,
		new Color(233,211,98, 255)/255,
		new Color(51,51,51, 255)/255,
		new Color(213,51,105, 255)/255,
		new Color(203,173,109, 255)/255,
		new Color(167,55,55, 255)/255,
		new Color(122,40,40, 255)/255,
		new Color(248,87,166, 255)/255,
		new Color(255,88,88, 255)/255,
		new Color(75,108,183, 255)/255,
		new Color(24,40,72, 255)/255,
		new Color(252,53,76, 255)/255,
		new Color(10,191,188, 255)/255,
		new Color(65,77,11, 255)/255,
		new Color(114,122,23, 255)/255,
		new Color(228,58,21, 255)/255,
		new Color(230,82,69, 255)/255,
		new Color(192,72,72, 255)/255,
		new Color(72,0,72, 255)/255,
		new Color(95,44,130, 255)/255,
		new Color(73,160,157, 255)/255,
		new Color(236,111,102, 255)/255,
		new Color(243,161,131, 255)/255,
		new Color(116,116,191, 255)/255,
		new Color(52,138,199, 255)/255,
		new Color(236,233,230, 255)/255,
		new Color(255,255,255, 255)/255,
		new Color(218,226,248, 255)/255,
		new Color(214,164,164, 255)/255,
		new Color(237,66,100, 255)/255,
		new Color(255,237,188, 255)/255,
		new Color(220,36,36, 255)/255,
		new Color(74,86,157, 255)/255,
		new Color(36,198,220, 255)/255,
		new Color(81,74,157, 255)/255,
		new Color(40,48,72, 255)/255,
		new Color(133,147,152, 255)/255,
		new Color(61,126,170, 255)/255,
		new Color(255,228,122, 255)/255,
		new Color(28,216,210, 255)/255,
		new Color(147,237,199, 255)/255,
		new Color(35,37,38, 255)/255,
		new Color(65,67,69, 255)/255,
		new Color(117,127,154, 255)/255,
		new Color(215,221,232, 255)/255,
		new Color(92,37,141, 255)/255,
		new Color(67,137,162, 255)/255,
		new Color(19,78,94, 255)/255,
		new Color(113,178,128, 255)/255,
		new Color(43,192,228, 255)/255,
		new Color(234,236,198, 255)/255,
		new Color(8,80,120, 255)/255,
		new Color(133,216,206, 255)/255,
		new Color(71,118,230, 255)/255,
		new Color(142,84,233, 255)/255,
		new Color(97,67,133, 255)/255,
		new Color(81,99,149, 255)/255,
		new Color(31,28,44, 255)/255,
		new Color(146,141,171, 255)/255,
		new Color(22,34,42, 255)/255,
		new Color(58,96,115, 255)/255,
		new Color(255,128,8, 255)/255,
		new Color(255,200,55, 255)/255,
		new Color(29,151,108, 255)/255,
		new Color(147,249,185, 255)/255,
		new Color(235,51,73, 255)/255,
		new Color(244,92,67, 255)/255,
		new Color(221,94,137, 255)/255,
		new Color(247,187,151, 255)/255,
		new Color(76,184,196, 255)/255,
		new Color(60,211,173, 255)/255,
		new Color(29,43,100, 255)/255,
		new Color(248,205,218, 255)/255,
		new Color(255,81,47, 255)/255,
		new Color(240,152,25, 255)/255,
		new Color(26,41,128, 255)/255,
		new Color(38,208,206, 255)/255,
		new Color(170,7,107, 255)/255,
		new Color(97,4,95, 255)/255,
		new Color(255,81,47, 255)/255,
		new Color(221,36,118, 255)/255,
		new Color(240,152,25, 255)/255,
		new Color(237,222,93, 255)/255,
		new Color(64,59,74, 255)/255,
		new Color(231,233,187, 255)/255,
		new Color(229,93,135, 255)/255,
		new Color(95,195,228, 255)/255,
		new Color(0,57,115, 255)/255,
		new Color(229,229,190, 255)/255,
		new Color(60,165,92, 255)/255,
		new Color(181,172,73, 255)/255,
		new Color(52,143,80, 255)/255,
		new Color(86,180,211, 255)/255,
		new Color(218,34,255, 255)/255,
		new Color(151,51,238, 255)/255,
		new Color(2,170,176, 255)/255,
		new Color(0,205,172, 255)/255,
		new Color(237,229,116, 255)/255,
		new Color(225,245,196, 255)/255,
		new Color(211,16,39, 255)/255,
		new Color(234,56,77, 255)/255,
		new Color(22,160,133, 255)/255,
		new Color(244,208,63, 255)/255,
		new Color(96,56,19, 255)/255,
		new Color(178,159,148, 255)/255,
		new Color(229,45,39, 255)/255,
		new Color(179,18,23, 255)/255,
		new Color(255,110,127, 255)/255,
		new Color(191,233,255, 255)/255}
	;
	/// <summary>
	/// Default pair list for GetBackgroundGradient: SelectClosestIndex compares only even entries,
	/// and the entry after the match becomes the bottom color.
	/// </summary>
	public static Color[] g_colors = new Color[]
	{
		new Color(72,69,108, 255)/255,
		new Color(60,131,167, 255)/255,
		new Color(70,205,207, 255)/255,
		new Color(170,237,216, 255)/255,
		new Color(34,87,99, 255)/255,
		new Color(64,215,191, 255)/255,
		new Color(46,136,179, 255)/255,
		new Color(58,80,178, 255)/255,
		new Color(248,236,104, 255)/255,
		new Color(240,137,93, 255)/255,
		new Color(184,59,94, 255)/255,
		new Color(105,43,111, 255)/255,
		new Color(215,223,113, 255)/255,
		new Color(13,95,118, 255)/255,
		new Color(8,60,86, 255)/255,
		new Color(8,29,62, 255)/255,
		new Color(226,238,241, 255)/255,
		new Color(182,213,225, 255)/255,
		new Color(100,120,155, 255)/255,
		new Color(85,82,115, 255)/255,
		new Color(13,21,58, 255)/255,
		new Color(61,90,241, 255)/255,
		new Color(33,208,237, 255)/255,
		new Color(226,242,245, 255)/255,
		new Color(103,110,226, 255)/255,
		new Color(91,61,131, 255)/255,
		new Color(243,91,109, 255)/255,
		new Color(255,168,123, 255)/255,
		new Color(232,121,121, 255)/255,
		new Color(138,78,128, 255)/255,
		new Color(139,117,165, 255)/255,
		new Color(185,191,213, 255)/255,
		new Color(224,75,90, 255)/255,
		new Color(228,150,85, 255)/255,
		new Color(90,48,89, 255)/255,
		new Color(154,75,103, 255)/255,
		new Color(142,204,204, 255)/255,
		new Color(79,112,122, 255)/255,
		new Color(57,64,65, 255)/255,
		new Color(32,32,32, 255)/255,
		new Color(242,251,159, 255)/255,
		new Color(237,187,145, 255)/255,
		new Color(218,104,104, 255)/255,
		new Color(176,89,118, 255)/255,
		new Color(215,137,215, 255)/255,
		new Color(156,100,200, 255)/255,
		new Color(93,84,164, 255)/255,
		new Color(41,60,101, 255)/255,
		new Color(127,203,215, 255)/255,
		new Color(133,126,187, 255)/255,
		new Color(201,156,214, 255)/255,
		new Color(250,203,211, 255)/255,
		new Color(154,225,123, 255)/255,
		new Color(106,186,98, 255)/255,
		new Color(47,115,111, 255)/255,
		new Color(65,70,108, 255)/255,
		new Color(249,109,109, 255)/255,
		new Color(184,77,105, 255)/255,
		new Color(168,214,245, 255)/255,
		new Color(143,177,233, 255)/255,
		new Color(73,38,9, 255)/255,
		new Color(97,58,27, 255)/255,
		new Color(202,172,140, 255)/255,
		new Color(246,237,221, 255)/255,
		new Color(248,61,75, 255)/255,
		new Color(247,225,133, 255)/255,
		new Color(202,154,186, 255)/255,
		new Color(156,82,194, 255)/255,
		new Color(214,236,250, 255)/255,
		new Color(111,55,37, 255)/255,
		new Color(184,74,56, 255)/255,
		new Color(240,91,91, 255)/255,
		new Color(75,76,122, 255)/255,
		new Color(235,146,251, 255)/255,
		new Color(199,84,187, 255)/255,
		new Color(159,49,112, 255)/255,
		new Color(227,186,111, 255)/255,
		new Color(250,232,142, 255)/255,
		new Color(235,94,96, 255)/255,
		new Color(164,46,86, 255)/255,
		new Color(174,225,252, 255)/255,
		new Color(95,170,251, 255)/255,
		new Color(80,111,253, 255)/255,
		new Color(69,53,251, 255)/255,
		new Color(34,25,48, 255)/255,
		new Color(228,47,69, 255)/255,
		new Color(180,42,62, 255)/255,
		new Color(137,177,254, 255)/255,
		new Color(247,91,91, 255)/255,
		new Color(200,59,76, 255)/255,
		new Color(70,38,92, 255)/255,
		new Color(121,77,154, 255)/255,
		new Color(193,248,128, 255)/255,
		new Color(85,197,157, 255)/255,
		new Color(78,90,167, 255)/255,
		new Color(116,129,207, 255)/255,
		new Color(38,99,82, 255)/255,
		new Color(17,128,97, 255)/255,
		new Color(82,191,162, 255)/255,
		new Color(181,246,230, 255)/255,
		new Color(254,233,83, 255)/255,
		new Color(255,203,59, 255)/255,
		new Color(253,170,42, 255)/255,
		new Color(255,87,87, 255)/255,
		new Color(240,245,249, 255)/255,
		new Color(200,214,223, 255)/255,
		new Color(82,96,106, 255)/255,
		new Color(29,32,33, 255)/255,
		new Color(25,37,51, 255)/255,
		new Color(32,61,94, 255)/255,
		new Color(237,196,79, 255)/255,
		new Color(249,226,163, 255)/255,
		new Color(246,82,143, 255)/255,
		new Color(184,62,135, 255)/255,
		new Color(243,233,76, 255)/255,
		new Color(231,209,35, 255)/255,
	};
	
	
	/// <summary>
	/// Fills the static seasonal arrays that GetMainColor and GetBackgroundGradient index into;
	/// before any Awake has run, those arrays are null.
	/// </summary>
	void Awake () {
		colorStep = 1f;
		crntProgress = 0;

		SetUpCustomGradients ();
	}
	
	void Start () {
		// The int overload of Random.Range excludes its maximum, so progress starts on a whole
		// index from 0 to the last index of g_gradients. If that start lies beyond a shorter
		// palette's length, the first GetColor call on that palette resets it to 0.
		progress = Random.Range(0, g_gradients.Length);
	}

	/// <summary>
	/// Static, so one position is shared by every instance and every palette; switching skins
	/// continues from the old position or wraps it to 0.
	/// </summary>
	static float progress = 0;

	/// <summary>
	/// Matches by the absolute difference of hash codes rather than by channel values; the strict
	/// test keeps the first smallest difference. It returns a neighbour of the matched entry,
	/// rotating within each block of four: a match at 0, 1 or 2 returns the next entry, a match at
	/// 3 returns entry 0, and a match at 7 returns entry 4. The loop stops before the last entry,
	/// so that entry can only be returned as a neighbour. With fewer than two entries the loop
	/// never runs and Color.red comes back.
	/// </summary>
	public static Color SelectClosestColor (Color color, ref Color[] colorsToSelectFrom)
	{
		float leastError = float.MaxValue;
		Color selectedColor = Color.red;
		for (int p = 0; p < colorsToSelectFrom.Length-1; p++)
		{
			if (leastError > Mathf.Abs (colorsToSelectFrom [p].GetHashCode () - color.GetHashCode ()))
			{
				leastError = Mathf.Abs (colorsToSelectFrom [p].GetHashCode () - color.GetHashCode ()); 
				if((p+1)%4 == 0)
				{
					selectedColor = colorsToSelectFrom[p - 3];

				}
				else
				{
					selectedColor = colorsToSelectFrom [p + 1];
				}
			}
		}
		return selectedColor;
	}

	/// <summary>
	/// Nearest-hash lookup over the full g_gradients palette; SelectClosestColor decides which
	/// neighbouring entry is returned.
	/// </summary>
	public static Color GetBackgroundColor (Color color)
	{
		return SelectClosestColor (color, ref g_gradients);
	}

	/// <summary>
	/// Chooses a pair list by skin index: 2 spring, 3 summer, 4 and 9 autumn, 5 winter, 11 money,
	/// anything else g_colors. Skin 9 reads autumn here but the gingko array in GetMainColor. It
	/// then returns the pair whose even entry is nearest the seed. SelectClosestIndex yields only
	/// even indices below Length-1, so idx+1 stays in range as long as the list has at least two
	/// entries. Every branch assigns both out parameters, as C# requires.
	/// </summary>
	public static void GetBackgroundGradient (int trunkSkinIdx, Color seedColor,out Color topColor, out Color botColor)
	{
		int tmpIdx = 0;
		switch (trunkSkinIdx) 
		{
		case 2:
			tmpIdx = SelectClosestIndex (seedColor, ref gradients_Spring);
			topColor = gradients_Spring [tmpIdx];
			botColor = gradients_Spring [tmpIdx+1];
			break;
		case 3:
			tmpIdx = SelectClosestIndex (seedColor, ref gradients_Summer);
			topColor = gradients_Summer [tmpIdx];
			botColor = gradients_Summer [tmpIdx+1];
			break;
		case 4:
		case 9:
			tmpIdx = SelectClosestIndex (seedColor, ref gradients_Autumn);
			topColor = gradients_Autumn [tmpIdx];
			botColor = gradients_Autumn [tmpIdx+1];
			break;
		case 5:
			tmpIdx = SelectClosestIndex (seedColor, ref gradients_Winter);
			topColor = gradients_Winter [tmpIdx];
			botColor = gradients_Winter [tmpIdx+1];
			break;
		case 11:
			tmpIdx = SelectClosestIndex (seedColor, ref gradients_Money);
			topColor = gradients_Money [tmpIdx];
			botColor = gradients_Money [tmpIdx+1];
			break;
		default:
			tmpIdx = SelectClosestIndex (seedColor, ref g_colors);
			topColor = g_colors [tmpIdx];
			botColor = g_colors [tmpIdx+1];
			break;
		}

	}

	/// <summary>
	/// Steps by two, so only the top color of each pair is compared, and returns that even index;
	/// for example, a 14-entry list tests 0, 2, and so on up to 12. The first test always wins
	/// because any int difference is below float.MaxValue. Later ties lose to earlier ones, so a
	/// repeated pair is never returned at its second position. An empty list returns 0.
	/// </summary>
	public static int SelectClosestIndex (Color seedColor ,ref Color[] colorsToSelectFrom)
	{
		float leastError = float.MaxValue;
		int selectedIdx = 0;
		for (int p = 0; p < colorsToSelectFrom.Length-1; p+=2)
		{
			if (leastError > Mathf.Abs (colorsToSelectFrom [p].GetHashCode () - seedColor.GetHashCode ()))
			{
				leastError = Mathf.Abs (colorsToSelectFrom [p].GetHashCode () - seedColor.GetHashCode ()); 
				selectedIdx = p;
			}
		}
		return selectedIdx;
	}

	/// <summary>
	/// Each call advances the shared progress by the skin's step and returns the main color blended
	/// toward the entry at that position. Skin 6 walks the full palette slowly, 9 uses the gingko
	/// pair with the slow settings, and 11 uses the money pair with the winter settings. Unlisted
	/// indices use g_gradients with the russOrg settings. Every entry of a pair list is visited,
	/// tops and bottoms alike.
	/// </summary>
	public Color GetMainColor(int trunkSkinIdx)
	{
		switch (trunkSkinIdx) {
		case 2:
			return GetColor (ref gradients_Spring, spring_Step, spring_Power);
		case 3:
			return GetColor (ref gradients_Summer, summer_Step, summer_Power);
		case 4:
			return GetColor (ref gradients_Autumn, autumn_Step, autumn_Power);
		case 5:
			return GetColor (ref gradients_Winter, winter_Step, winter_Power);
		case 6:
			return GetColor(ref g_gradients, superlong_Step, superlong_Power);
		case 9:
			return GetColor(ref gradients_Gingko, superlong_Step, superlong_Power);
		case 11:
			return GetColor(ref gradients_Money, winter_Step, winter_Power);
		default:
			return GetColor (ref g_gradients, russOrgColorStep, russOrgColorPower);
		}
	}

	/// <summary>
	/// SetUpCustomGradients fills these with pairs copied from g_gradients; they are null until
	/// then.
	/// </summary>
	public static Color[] gradients_Spring ;
	public static Color[] gradients_Summer ;
	public static Color[] gradients_Autumn ;
	public static Color[] gradients_Winter ;
	public static Color[] gradients_Gingko ;
	public static Color[] gradients_Money ;


	/// <summary>
	/// Wraps by resetting to 0 rather than subtracting the length, so any overshoot is dropped.
	/// Example with a step of 0.51 from 0: progress 0.51, 1.02, 1.53 and 2.04 gives indices 0, 1, 1
	/// and 2. For a two-entry list with a step of 0.05, progress reaches about 2 after some 40
	/// calls and restarts at 0. Color.Lerp clamps power to 0..1, so 0 returns the main color and 1
	/// returns the palette entry.
	/// </summary>
	private Color GetColor(ref Color[] gradients, float step, float power)
	{
		progress += step;

		// The check follows the increment, so for a non-empty list the floored index below is
		// always within bounds.
		if (progress >= gradients.Length)
			progress = 0;

		int idx = (int)Mathf.Floor(progress);
		// GameManager.instance must be set before the first call.
		Color lerpedColor = Color.Lerp(GameManager.instance.gameMainColor, gradients[idx], power);

		return lerpedColor;
	}



	/// <summary>
	/// Starts a transition: it resets step and progress, picks the start color, then moves the
	/// targets by fixed offsets. The targets advance from their own previous values, not from the
	/// new start. So the sequence of targets is the same whether or not the cycle is new.
	/// </summary>
	void SetHSVCycle(bool isNewCycle)
	{
		colorStep = 1f;
		crntProgress = 0;

		if(isNewCycle)
		{
			// Random.value lies in 0..1 inclusive, covering the whole hue range.
			fromH = Random.value;
			fromS = Random.Range(0.2f, 0.8f);
			fromV = Random.Range(0.6f, 1f);
		}
		else
		{
			fromH = toH;
			fromS = toS;
			fromV = toV;
		}
		
		// Mathf.Repeat wraps each value into [0, length): hue 0.8 becomes 0.1, saturation 0.7
		// becomes 0.1, and value 0.5 becomes 0.1.
		toH = Mathf.Repeat (toH + 0.3f, 1);
		toS = Mathf.Repeat (toS + 0.2f, 0.8f);
		toV = Mathf.Repeat (toV + 0.6f, 1);
		
		
		// Value can wrap below 0.6, so it is raised to 0.6; the 0.5 example above ends at 0.6.
		if (toV < 0.6f)
		{
			toV = 0.6f;
		}	
		
	
	}

	/// <summary>
	/// Each seasonal array is built as consecutive (even, odd) pairs from g_gradients, so
	/// GetBackgroundGradient can treat its even entries as tops. Color is a struct, so the arrays
	/// hold copies, and later edits to g_gradients don't reach them. The arrays are rebuilt on
	/// every Awake.
	/// </summary>
	void SetUpCustomGradients()
	{
		gradients_Spring = new Color[]{
			g_gradients[56], g_gradients[57],//green
			g_gradients[66], g_gradients[67],//welcomSpring1
			g_gradients[134], g_gradients[135],//noRain
			g_gradients[212], g_gradients[213],//grassShampoo
			g_gradients[218], g_gradients[219],//gardenOfEden
			g_gradients[282], g_gradients[283],//happyAcid
			g_gradients[360], g_gradients[361],//charmingGreen
		};

		gradients_Summer = new Color[]{
			g_gradients[46], g_gradients[47],//sky1
			g_gradients[118], g_gradients[119],//moonLit
			g_gradients[140], g_gradients[141],//noRain
			g_gradients[262], g_gradients[263],//tummy
			g_gradients[328], g_gradients[329],//tutuPutus
		};

		gradients_Autumn = new Color[]{
			g_gradients[36], g_gradients[37],//cyan
			g_gradients[52], g_gradients[53],//kashmir
			g_gradients[294], g_gradients[295],//autumn2
			g_gradients[112], g_gradients[113],//blueLotus
			g_gradients[120], g_gradients[121],//saharaFire
			g_gradients[174], g_gradients[175],//ginkoBiloba
			g_gradients[284], g_gradients[285],//autumn1
		};

		// The passionBlue pair appears twice, so GetColor spends twice as long on it, while
		// SelectClosestIndex can only return its first copy.
		gradients_Winter = new Color[]{
			g_gradients[12], g_gradients[13],//xmas
			g_gradients[38], g_gradients[39],//nightSky
			g_gradients[150], g_gradients[151],//passionBlue
			g_gradients[150], g_gradients[151],//passionBlue
			g_gradients[172], g_gradients[173],//snowLaden
			g_gradients[296], g_gradients[297],//XiangTang
		};

		// Same pair as winter's snowLaden entry; with one pair, GetColor alternates between its
		// two colors.
		gradients_Gingko = new Color[]{
			g_gradients[172], g_gradients[173],
		};

		// One pair, so GetBackgroundGradient for skin 11 always returns it.
		gradients_Money = new Color[]{
			g_gradients[114], g_gradients[115],//moneyMoney
		};
	}
}
