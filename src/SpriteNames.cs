/// <summary>
/// Maps enum values to sprite names by plain array indexing. Character grade numbers pick a grade
/// icon, and CommonDefine.Game values pick a sport's icon, font or rank-up banner from three
/// parallel sixteen-entry tables ordered BasketBall to Curling. No method checks its argument, so
/// any value outside 0 to 4 for grades or 0 to 15 for sports, such as None (-1), All or IceHockey,
/// throws IndexOutOfRangeException.
/// </summary>
public class SpriteNames
{
    private static string[] s_characterGrades = new string[]
    {
        "IconGradeS",
        "IconGradeA",
        "IconGradeB",
        "IconGradeC",
        "IconGradeSS",
    };
    /// <summary>
    /// The grade is a CharGrade number; for example, Grade_B (2) gives "IconGradeB".
    /// </summary>
    public static string GetCharacterGrade(int grade)
    {
        return s_characterGrades[grade];
    }

    private static string[] s_spriteSportIcon = new string[]
    {
        "IconSportBasketball",
        "IconSportBowling",
        "IconSportClay",
        "IconSportDart",
        "IconSportPingpong",
        "IconSportBaseball",
        "IconSportFootBall",
        "IconSportHurdle",
        "IconSportFigure",
        "IconSportBoxing",
        "IconSportGolf",
        "IconSportAmericanFootball",
        "IconSportTennis",
        "IconSportArchery",
        "IconSportSkiJump",
        "IconSportCurling",
    };

    private static string[] s_spriteSportFont = new string[]
    {
        "FontSportBasketball",
        "FontSportBowling",
        "FontSportClay",
        "FontSportDart",
        "FontSportPingpong",
        "FontSportBaseball",
        "FontSportFootball",
        "FontSportHurdle",
        "FontSportFigure",
        "FontSportBoxing",
        "FontSportGolf",
        "FontSportAmericanFootball",
        "FontSportTennis",
        "FontSportArchery",
        "FontSportSkiJump",
        "FontSportCurling",
    };

    private static string[] s_spriteSportBanner = new string[]
    {
        "SportRankUp_BannerBasket",
        "SportRankUp_BannerBowling",
        "SportRankUp_BannerClay",
        "SportRankUp_BannerDart",
        "SportRankUp_BannerPingpong",
        "SportRankUp_BannerBaseball",
        "SportRankUp_BannerFootball",
        "SportRankUp_BannerHurdle",
        "SportRankUp_BannerFigure",
        "SportRankUp_BannerBoxing",
        "SportRankUp_BannerGolf",
        "SportRankUp_BannerAmericanFootball",        
        "SportRankUp_BannerTennis",        
        "SportRankUp_BannerArchery",        
        "SportRankUp_BannerSkiJump",        
        "SportRankUp_BannerCurling",        
    };

    /// <summary>
    /// The icon, font and banner tables must stay in the same order as Game. For example, Game.Golf
    /// (10) gives "IconSportGolf", "FontSportGolf" and "SportRankUp_BannerGolf".
    /// </summary>
    public static string GetSportIcon(CommonDefine.Game game)
    {
        return s_spriteSportIcon[(int)game];
    }

    public static string GetSportFont(CommonDefine.Game game)
    {
        return s_spriteSportFont[(int)game];
    }

    public static string GetSportBanner(CommonDefine.Game game)
    {
        return s_spriteSportBanner[(int)game];
    }
}
