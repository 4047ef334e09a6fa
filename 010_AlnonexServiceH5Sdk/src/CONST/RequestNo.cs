using System;

namespace PRIVIRIO.Controls.CONST
{
    /// <summary>
    /// Protocol request numbers and field tags
    /// </summary>
    public class RequestNo
    {
        #region Protocol


        /// <summary>
        /// These message kinds are uint while the request numbers below are int, so mixing them in
        /// one comparison needs a cast. All fields in this class are public static and not const or
        /// readonly, so any code can reassign them at run time. They also cannot serve as switch
        /// case labels.
        /// </summary>
        public static uint H5_REQUEST = 0;

        public static uint H5_ANSWER = 1;

        /// <summary>
        /// The internal request and answer take 2 and 3, the numbers right after the public request
        /// and answer.
        /// </summary>
        public static uint H5_INTERNAL_REQUEST = 2;

        public static uint H5_INTERNAL_ANSWER = 3;

        /// <summary>
        /// The message kinds take the numbers 0 to 4 in order. The push kind is 4, after the two
        /// internal kinds.
        /// </summary>
        public static uint H5_PUSH = 4;

        /// <summary>
        /// Event-aggregator topic of the snapshots answered to an asynchronous 3001 request
        /// </summary>
        public static string UPDATE_ASYN_QUOTE = "UPDATE_ASYN_QUOTE";


        /// <summary>
        /// Business type
        /// </summary>
        public static int BIZ_H5PROTO = 3;

        /// <summary>
        /// User Login
        /// </summary>
        public static int H5PROTO_LOGIN = 3001;

        /// <summary>
        /// Request Number
        /// </summary>
        public static int REQUEST = 0;

        /// <summary>
        /// Login Request
        /// </summary>
        public static int H5SDK_MSG_LOGIN = 1001;
        /// <summary>
        /// Server info request
        /// </summary>
        public static int H5SDK_SERVER_INFO = 1004;
        /// <summary>
        /// Obtain the different market types supported by the server
        /// </summary>
        public static int H5SDK_MSG_MARKET_TYPES = 2002;
        /// <summary>
        /// Get server referenced data
        /// </summary>
        public static int H5SDK_MSG_MARKET_REFERENCE = 2003;

        /// <summary>
        /// Snapshot request
        /// </summary>
        public static int H5SDK_MSG_SNAPSHOT = 3001;

        /// <summary>
        /// Keyboard wizard request
        /// </summary>
        public static int H5SDK_KEYBOARD_WIZARD = 3002;

        /// <summary>
        /// Sort request
        /// </summary>
        public static int H5SDK_MSG_SORT = 5001;

        /// <summary>
        /// Subscription request
        /// </summary>
        public static int H5SDK_MSG_SUBSCRIBE = 4001;

        /// <summary>
        /// K-line request according to INIT_DATE + DATE_OFFSET request
        /// </summary>
        public static int H5SDK_MSG_CANDLE_BY_OFFSET = 6002;

        /// <summary>
        /// Time sharing request
        /// </summary>
        public static int H5SDK_MSG_TREND = 6001;

        /// <summary>
        /// K-line request by time interval
        /// </summary>
        public static int H5SDK_MSG_CANDLE_BY_RANGE = 6003;

        /// <summary>
        /// File download request
        /// </summary>
        public static int H5SDK_MSG_FILE = 2001;

        /// <summary>
        /// Tick-by-tick request
        /// </summary>
        public static int H5SDK_MSG_TICK_DIRECTION = 6005;

        /// <summary>
        /// 1-minute K-line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_1MIN = 1;

        /// <summary>
        /// 5-minute K-line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_5MIN = 2;

        /// <summary>
        /// 15-minute K-line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_15MIN = 3;

        /// <summary>
        /// 30-minute K-line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_30MIN = 4;

        /// <summary>
        /// 60-minute K-line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_60MIN = 5;

        /// <summary>
        /// Day K-line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_DAY = 6;

        /// <summary>
        /// Weekly K-Line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_WEEK = 7;

        /// <summary>
        /// Monthly K-line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_MONTH = 8;

        /// <summary>
        /// Annual K-Line
        /// </summary>
        public static uint H5SDK_ENUM_PEROID_YEAR = 9;

        /// <summary>
        /// Forward adjustment
        /// </summary>
        public static uint H5SDK_ENUM_FORWARD = 1;

        /// <summary>
        /// Backward adjustment
        /// </summary>
        public static uint H5SDK_ENUM_BACKWARD = 2;

        /// <summary>
        /// The candle mode values are int, but H5SDK_ENUM_FORWARD and H5SDK_ENUM_BACKWARD hold the
        /// same numbers 1 and 2 as uint. Code that compares one set against the other must cast.
        /// Changing one set without the other makes them disagree.
        /// </summary>
        public static int H5SDK_ENUM_CANDLE_ORIGINAL = 0;

        /// <summary>
        /// The number 0 here means original, unadjusted candles, which the uint adjustment values
        /// above do not cover.
        /// </summary>
        public static int H5SDK_ENUM_CANDLE_FORWARD = 1;

        public static int H5SDK_ENUM_CANDLE_BACKWARD = 2;

        /// <summary>
        /// Public data file
        /// </summary>
        public static uint H5SDK_ENUM_FT_COMMON_FILE = 0;

        /// <summary>
        /// Financial data documents
        /// </summary>
        public static uint H5SDK_ENUM_FT_FINDATA_FILE = 1;

        /// <summary>
        /// Ex-rights data file
        /// </summary>
        public static uint H5SDK_ENUM_FT_EXRIGHT_FILE = 2;

        /// <summary>
        /// Information configuration file
        /// </summary>
        public static uint H5SDK_ENUM_FT_INFO_CONFIG_FILE = 3;

        /// <summary>
        /// Welcome page document
        /// </summary>
        public static uint H5SDK_ENUM_FT_WELCOME_FILE = 4;

        /// <summary>
        /// Information trend data file
        /// </summary>
        public static uint H5SDK_ENUM_FT_DYNAMIC_NEWS_FILE = 5;

        /// <summary>
        /// System block data file
        /// </summary>
        public static uint H5SDK_ENUM_FT_SYS_BLOCK_FILE = 6;

        /// <summary>
        /// User-defined block data file
        /// </summary>
        public static uint H5SDK_ENUM_FT_USR_BLOCK_FILE = 7;

        /// <summary>
        /// Block code file
        /// </summary>
        public static uint H5SDK_ENUM_FT_BLOCK_CODE_FILE = 8;

        /// <summary>
        /// Stock market monitoring configuration file
        /// </summary>
        public static uint H5SDK_ENUM_FT_MARKET_MONITOR_CONFIG_FILE = 9;

        /// <summary>
        /// File type numbers run from 0 to 10 with no gaps. A new type should take a number the
        /// server accepts, not just the next free one.
        /// </summary>
        public static uint H5SDK_ENUM_FT_CALL_AUCTION_TIME_FILE = 10;

        /// <summary>
        /// This holds 0, the same number as H5SDK_ENUM_FT_COMMON_FILE, so a value of 0 cannot tell
        /// these two apart.
        /// </summary>
        public static uint H5SDK_ENUM_FT_COMMON_LENGTH = 0;
        #endregion

        #region Universal Mark
        /// <summary>
        /// The error number and error info tags sit next to each other (19 and 20) in the header.
        /// Replies are read by these tags, so both must match what the server sends.
        /// </summary>
        public static int H5PROTO_TAG_HEAD_ERROR_NO = 19;

        public static int H5PROTO_TAG_HEAD_ERROR_INFO = 20;
        #endregion

        #region login function

        /// <summary>
        /// username
        /// </summary>
        public static int H5SDK_TAG_USER_NAME = 20001;

        /// <summary>
        /// password
        /// </summary>
        public static int H5SDK_TAG_PASSWORD = 20002;

        /// <summary>
        /// Login token
        /// </summary>
        public static int H5SDK_TAG_HQ_TOKEN = 20051;

        /// <summary>
        /// Financial identification group
        /// </summary>
        public static int H5SDK_FINANCE_MIC_GRP = 30065;

        /// <summary>
        /// Financial identification
        /// </summary>
        public static int H5SDK_TAG_FINANCE_MIC = 20018;

        /// <summary>
        /// Type group
        /// </summary>
        public static int H5SDK_TAG_TYPE_GRP = 20022;

        /// <summary>
        /// Trading period
        /// </summary>
        public static int H5SDK_TAG_TRADE_SECTION_GRP = 20025;

        /// <summary>
        /// Open time
        /// </summary>
        public static int H5SDK_TAG_OPEN_TIME = 20026;

        /// <summary>
        /// Close time
        /// </summary>
        public static int H5SDK_TAG_CLOSE_TIME = 20027;

        /// <summary>
        /// Sort type group
        /// </summary>
        public static int H5SDK_TAG_SORT_TYPE_GRP = 20071;

        /// <summary>
        /// Target type code
        /// </summary>
        public static int H5SDK_TAG_HQ_TYPE_CODE = 167;

        /// <summary>
        /// Target type Name
        /// </summary>
        public static int H5SDK_TAG_HQ_TYPE_NAME = 20023;

        /// <summary>
        /// Every tag number from here down is a key on the wire. Each must stay unique within a
        /// message and equal to the server's number, or fields are read into the wrong slot. Some
        /// are small (such as 31 or 48) and some are in the 10000 to 50000 range, so size says
        /// nothing about meaning.
        /// </summary>
        public static int H5SDK_TAG_PRICE_SCALE = 20024;

        public static int H5SDK_TAG_PROD_GRP = 20030;

        public static int H5SDK_TAG_SORT_PROD_GRP = 20070;

        /// <summary>
        /// The product code tag is 48 and the product name tag is 55. Both are small numbers from
        /// the same shared tag space, so they must not be renumbered.
        /// </summary>
        public static int H5SDK_TAG_PROD_CODE = 48;

        public static int H5SDK_TAG_TRADE_STATUS = 10135;

        public static int H5SDK_TAG_PROD_NAME = 55;

        /// <summary>
        /// Price tags, including the previous close, open, last, high, low and close, are each
        /// separate keys. A price may need scaling with H5SDK_TAG_PRICE_SCALE before use.
        /// </summary>
        public static int H5SDK_TAG_PRECLOSE_PX = 140;

        public static int H5SDK_TAG_OPEN_PX = 10018;

        public static int H5SDK_TAG_LAST_PX = 31;

        public static int H5SDK_TAG_HIGH_PX = 332;

        public static int H5SDK_TAG_LOW_PX = 333;

        public static int H5SDK_TAG_CLOSE_PX = 10204;

        /// <summary>
        /// Total volume hands
        /// </summary>
        public static int H5SDK_TAG_BUSINESS_AMOUNT = 387;

        public static int H5SDK_TAG_TURNOVER = 8504;

        public static int H5SDK_TAG_CURRENT_AMOUNT = 30;

        public static int H5SDK_TAG_HQ_PRICE = 44;

        public static int H5SDK_TAG_TOTAL_ENTRUST_AMOUNT = 39;

        public static int H5SDK_TAG_ENTRUST_PX = 20067;

        public static int H5SDK_TAG_PX_CHANGE = 20037;

        public static int H5SDK_TAG_AMPLITUDE = 46;

        public static int H5SDK_TAG_PX_CHANGE_RATE = 20038;

        public static int H5SDK_TAG_VOL_RATIO = 34;

        public static int H5SDK_TAG_SORT_FIELD_NAME = 20066;

        /// <summary>
        /// The start position tag is 50002, the only tag above the 30000 range. A range check on
        /// tag numbers must allow for it.
        /// </summary>
        public static int H5SDK_TAG_START_POS = 50002;

        /// <summary>
        /// Together with H5SDK_TAG_START_POS, this sets the window of rows asked for. The window
        /// starts at the start position and spans the data count.
        /// </summary>
        public static int H5SDK_TAG_DATA_COUNT = 20047;

        public static int H5SDK_TAG_SORT_TYPE = 102;

        public static int H5SDK_TAG_BID_GRP = 10068;

        public static int H5SDK_TAG_OFFER_GRP = 10069;

        public static int H5PROTO_TAG_USER_KEY = 7;

        public static int H5SDK_TAG_SUB_TYPE = 13;

        /// <summary>
        /// These tags go with H5SDK_MSG_CANDLE_BY_OFFSET, which asks for data by an init date plus
        /// an offset.
        /// </summary>
        public static int H5SDK_TAG_INIT_DATE = 75;

        public static int H5SDK_TAG_CANDLE_MODE = 20061;

        public static int H5SDK_TAG_DIRECTION = 20046;

        public static int H5SDK_TAG_CANDLE_GRP = 20050;

        public static int H5SDK_TAG_DATE = 20041;

        public static int H5SDK_TAG_MIN_TIME = 10014;

        public static int H5SDK_TAG_DATE_OFFSET = 20042;

        public static int H5SDK_TAG_TREND_GRP = 20043;

        public static int H5SDK_TAG_AVG_PX = 49;

        /// <summary>
        /// This name begins with HSSDK, not H5SDK, like several other tags below. Callers must use
        /// the spelling as it stands.
        /// </summary>
        public static int HSSDK_TAG_SHARES_PER_HAND = 72;

        public static int H5SDK_TAG_TRADE_MINS = 20059;

        /// <summary>
        /// The start and end dates go together with H5SDK_MSG_CANDLE_BY_RANGE. The two numbers are
        /// next to each other (20048 and 20049) but are separate keys.
        /// </summary>
        public static int H5SDK_TAG_START_DATE = 20048;
        public static int H5SDK_TAG_END_DATE = 20049;

        public static int H5SDK_TAG_UP_PRICE = 20028;

        public static int H5SDK_TAG_DOWN_PRICE = 20029;

        public static int H5SDK_TAG_CANDLE_PEROID = 20044;

        public static int H5SDK_TAG_BUSINESS_AMOUNT_IN = 20033;

        public static int H5SDK_TAG_BUSINESS_AMOUNT_OUT = 20034;

        public static int HSSDK_TAG_CIRCULATION_AMOUNT = 110;

        public static int H5SDK_TAG_TOTAL_SHARES = 20063;

        public static int HSSDK_TAG_MARKET_VALUE = 91;

        public static int H5SDK_TAG_TURNOVER_RATIO = 97;

        public static int HSSDK_TAG_CIRCULATION_VALUE = 111;

        public static int H5SDK_TAG_PE_RATE = 20064;

        public static int HSSDK_TAG_DYN_PB_RATE = 45;

        public static int H5SDK_TAG_ENTRUST_RATE = 99;

        public static int H5SDK_TAG_ENTRUST_DIFF = 101;

        public static int H5SDK_TAG_WAVG_PX = 50;

        /// <summary>
        /// The file type tag takes one of the H5SDK_ENUM_FT_* values above.
        /// </summary>
        public static int H5SDK_TAG_HQ_FILE_TYPE = 20011;

        public static int H5SDK_TAG_ORGINAL_DATA = 96;

        public static int H5SDK_TAG_HQ_FILE_NAME = 16001;

        public static int H5SDK_TAG_FILE_LENGTH = 20013;

        /// <summary>
        /// Offset and length let a file be fetched in pieces. The offset is 20012 and the length is
        /// 20013, one number apart.
        /// </summary>
        public static int H5SDK_TAG_FILE_OFFSET = 20012;

        public static int H5SDK_TAG_CRC = 20015;

        public static int H5SDK_TAG_TICK_GRP = 106;

        public static int H5SDK_TAG_DATA_TIMESTAMP = 10178;

        public static int HSSDK_TAG_BUSINESS_DIRECTION = 109;

        public static int H5SDK_TAG_BUSINESS_TIME = 20014;

        public static int H5SDK_TAG_MAX_VALUE = 20062;

        public static int H5SDK_TAG_SERVER_TIME = 20008;

        public static int H5SDK_TAG_TOTAL_BUY_AMOUNT = 10043;

        public static int H5SDK_TAG_TOTAL_SELL_AMOUNT = 10044;

        public static int HSSDK_TAG_RISE_COUNT = 124;

        public static int HSSDK_TAG_FALL_COUNT = 125;

        public static int HSSDK_TAG_MEMBER_COUNT = 126;

        public static int H5SDK_TAG_FINANCE_GRP = 20052;

        public static int H5SDK_TAG_OPEN_MIN = 74;

        public static int H5SDK_TAG_CLOSE_MIN = 76;

        /// <summary>
        /// These two preload values add up to 1.0 (0.6 + 0.4). Code that treats them as shares of a
        /// whole depends on that total, so change them together.
        /// </summary>
        public static float H5HQ_DELAY_VALUE = 0.6f;//Preload data increment value

        /// <summary>
        /// This is a float, unlike the integer tags around it, so reads of it need float or a
        /// conversion.
        /// </summary>
        public static float H5HQ_LOAD_VALUE = 0.4f;//Buffer Reservation

        public static int H5SDK_TAG_MARKET_DATE = 230; //market date
        /// <summary>
        /// The market date tag (230) is far from the business price decimal places tag (20150),
        /// although they are declared side by side.
        /// </summary>
        public static int H5SDK_TAG_BUSINESS_BALANCE_SCALE = 20150; //Business Price Decimal Places

        #endregion
    }
}
