namespace TORREBEX.Communication
{
    public partial class T2ESBMessage
    {
        public string Result => ErrorInfo;
    }
}
