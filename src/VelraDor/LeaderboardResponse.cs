namespace VelraDor
{
    /// <summary>
    /// The outcome of one leaderboards server call: success, the server's status, the value and the raw body.
    /// </summary>
    public class LeaderboardResponse<T>
    {
        public bool isSuccess;
        public ResponseStatus responseStatus;
        public T value;
        public string rawResponse;
    }
}
