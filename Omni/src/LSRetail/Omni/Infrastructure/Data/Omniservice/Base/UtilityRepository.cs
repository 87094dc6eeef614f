namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Base
{
    public class UtilityRepository
    {
        /// <summary>The server's ping answer, waiting at most timeoutSeconds.</summary>
        public string Ping(int timeoutSeconds) => WebService.Call<string>("Ping", new { }, timeoutSeconds);
    }
}
