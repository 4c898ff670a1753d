using System.Collections.Generic;
using Dorrovia.Entities;

namespace Dorrovia.Legacy
{
    public static class Const
    {
        public const string Domain = "https://app.example/proto/g101";
        /// <summary>
        /// Device-independent pixels per inch in WPF.
        /// </summary>
        public const int InchSize = 96;                                // 인치 단위당 픽셀 갯수 (변경 X)
        /// <summary>
        /// Derived as 96 / 25.4, so a length in mm times this gives WPF pixels. Example: 10 mm is
        /// about 37.8 px.
        /// </summary>
        public const double MmSize = 3.779527;                         // mm 단위당 픽셀 갯수 (변경 X)

        /// <summary>
        /// Preset layouts per printer model; the margins are in mm and differ between portrait and
        /// landscape of the same model.
        /// </summary>
        public static readonly List<PageSetting> RecommendedModels =
        [
            new() {
                Name = "M1050-세로",
                LeftMargin = 70.3,
                TopMargin = 20.3,
                Orientation = PageOrientation.세로,
                Direction = PageDirection.오른쪽
            },
            new() {
                Name = "M1050-가로",
                LeftMargin = 6.3,
                TopMargin = 6.8,
                Orientation = PageOrientation.가로,
                Direction = PageDirection.왼쪽
            },
            new() {
                Name = "M105-세로",
                LeftMargin = 67.5,
                TopMargin = 17.5,
                Orientation = PageOrientation.세로,
                Direction = PageDirection.오른쪽
            },
            new() {
                Name = "M105-가로",
                LeftMargin = 3.7,
                TopMargin = 6.3,
                Orientation = PageOrientation.가로,
                Direction = PageDirection.왼쪽
            },
            new() {
                Name = "M1120-세로",
                LeftMargin = 65.5,
                TopMargin = 20.1,
                Orientation = PageOrientation.세로,
                Direction = PageDirection.오른쪽
            },
            new() {
                Name = "G3910-세로",
                LeftMargin = 70.3,
                TopMargin = 20.3,
                Orientation = PageOrientation.세로,
                Direction = PageDirection.오른쪽
            },
        ];

        /// <summary>
        /// Default left offset of the main print area, in mm; the next constant is the matching top
        /// offset.
        /// </summary>
        public const double OffsetLeftMm = 67.8;       // "메인" 기본: 왼쪽 여백 (mm)
        public const double OffsetTopMm = 19.5;       // "메인" 기본: 위쪽 여백 (mm)
        public const string SelectedPrinter = "";      // 선택된 프린터 (사용자에 의해 즉시 변경)
        public const bool IsPortrait = false;          // 세로 인쇄 여부 (사용자에 의해 즉시 변경)
        public const bool IsTopLeft = false;
        public const double MatchHMm = 14.95;          // 경기 공통 높이
        public const double MatchPyMm = 1.3;           // 경기 공통 패딩
        public const double MarkHMm = 2.0;             // 결과 마킹 높이
        public const double MarkWMm = 3.15;            // 결과 마킹 너비
        public const double MarkMxMm = 1.85;           // 결과 마킹 내부 왼쪽 여백
        public const double MarkMyMm = 1.85;           // 결과 마킹 내부 위쪽 여백
        public const double AmtYMm = 158.3;            // 금액 Y 좌표
        public const double TxtYMm = 175.85;           // 회차, 날짜 시간 등 텍스트 Y 좌표
        public const double TxtHMm = 4;                // 회차, 날짜 시간 등 텍스트 박스 높이
        /// <summary>
        /// Example: 20 matches at the 64 mm height above give 3.2 mm per match.
        /// </summary>
        public const double PrintedHMm = 64;           // 모델 세로모드 기준 20경기 인쇄 시 출력물 높이
        public const double PrintedWMm = 180;          // 모델 세로모드 기준 20경기 인쇄 시 출력물 너비
        public const string DtFormat = "MM/dd HH:mm:ss"; // 날짜 출력 형식
        public const string SmartUpdateUri = "https://api.example/updates/Dorrovia.xml"; // Dorrovia 최신 버전 체크
        public const string OpenApiUri = "https://api.example/";                       // 오픈(API 서버) URI
        /// <summary>
        /// Compared with the stored "last_notice_number" to detect new notices.
        /// </summary>
        public const int LastNoticeNumber = 3;         // 최종 공지 글번호 (변경 모니터링)
    }
}
