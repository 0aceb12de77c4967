// Stand-in for the kit's Java result codes (com.q1.sdk.callback.Q1CallBackCode).
namespace com.q1.sdk.callback
{
    public class Q1CallBackCode
    {
        public const int Q1_PAY_SUCCESS = 1000;
        public const int Q1_LOGIN_CANCEL = 1001;
    }
}
