/// <summary>
/// Twenty-seven language codes with implicit values 0 to 26 in declared order.
/// </summary>
public enum Languages
{
    EN,
    RU,
    UR,
    AR,
    ZH,
    DE,
    DA,
    ES,
    FI,
    FR,
    ID,
    HE,
    HI,
    IT,
    JA,
    KO,
    MS,
    NL,
    FL,
    PL,
    PT,
    RO,
    SV,
    TH,
    TR,
    UK,
    VI
}
