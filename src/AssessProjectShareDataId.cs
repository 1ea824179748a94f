/*
 * Integer keys for ProjectShareData.IntObjectDict. Negative keys name source data lists, and keys
 * 0 to 19 give each assess item four slots; the items here use each one's first slot. Keys must be
 * unique, or two users would overwrite one another's entry.
 */
namespace PMUtils.AssessItems
{
    static class AssessProjectShareDataId
    {
        public const int IRIList = -1;
        public const int RUTList = -2;
        public const int BUMPList = -3;
        public const int MTDList = -4;

        public const int DiseaseList = -5;
        public const int LandscapeDiseaseList = -6;
        public const int GPSList = -7;



        /// <summary>
        /// C# has no octal literals, so the leading zeros change nothing: 08 and 09 are simply 8
        /// and 9.
        /// </summary>
        public const int DRAssessItem1 = 00;
        public const int DRAssessItem2 = 01;
        public const int DRAssessItem3 = 02;
        public const int DRAssessItem4 = 03;

        public const int PBAssessItem1 = 04;
        public const int PBAssessItem2 = 05;
        public const int PBAssessItem3 = 06;
        public const int PBAssessItem4 = 07;

        public const int IRIAssessItem1 = 08;
        public const int IRIAssessItem2 = 09;
        public const int IRIAssessItem3 = 10;
        public const int IRIAssessItem4 = 11;

        public const int RDAssessItem1 = 12;
        public const int RDAssessItem2 = 13;
        public const int RDAssessItem3 = 14;
        public const int RDAssessItem4 = 15;

        public const int MPDAssessItem1 = 16;
        public const int MPDAssessItem2 = 17;
        public const int MPDAssessItem3 = 18;
        public const int MPDAssessItem4 = 19;


    }
}
