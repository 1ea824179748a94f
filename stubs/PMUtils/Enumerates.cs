// Stand-in for the host program's library PMUtils (not served by any registry): its enumerations.
namespace PMUtils.Enumerates
{
    public enum IndicatorType
    {
        Key,
        Custom,
        IRI,
        RD,
        DR,
        PB1,
        PB2,
        PB3,
        MPDl,
        MPDr,
        MPDc
    }

    public enum IRICalcMode
    {
        Mode0
    }

    public enum RUTCalcMode
    {
        M1AVGAll
    }

    public enum MTDCalcMode
    {
        M1REXtremum
    }

    public enum BUMPCalcMode
    {
        M4DaulSideMTDMaxMin3
    }
}
