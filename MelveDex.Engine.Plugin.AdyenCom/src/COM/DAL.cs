/*
 * Wraps one Adyen library Client so the plugin can send Nexo SaleToPOIRequest messages to a
 * payment terminal, either through the cloud Terminal API or directly to the terminal over the
 * local network. InitializeConnection must run first. It stores the connection type, builds the
 * shared Client and its Config, and for local use builds the encryption credentials.
 * ProcessTransactionAsync and ProcessTransactionRawAsync pick the cloud or local service from the
 * stored connection type, run the blocking library call on a pool thread and turn failures into
 * EAException. DiagnosticsAsync builds its own diagnosis request, sends it through
 * ProcessTransactionAsync under a temporary timeout and reduces the reply to true or false.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Adyen.EcommLibrary;
using Adyen.EcommLibrary.Model.Enum;
using Adyen.EcommLibrary.Model.Nexo;
using Adyen.EcommLibrary.Model.Nexo.Message;
using Adyen.EcommLibrary.Security;
using Adyen.EcommLibrary.Service;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;
using Environment = Adyen.EcommLibrary.Model.Enum.Environment;

namespace MelveDex.Engine.Plugin.AdyenCom.COM
{
    class DAL
    {
        /// <summary>
        /// Null until InitializeConnection builds it. Every request method uses it, so
        /// InitializeConnection has to be called before any of them.
        /// </summary>
        private Client client;
        /// <summary>
        /// Set only on the LOCAL path of InitializeConnection and passed with every local request.
        /// It stays null for cloud connections.
        /// </summary>
        private EncryptionCredentialDetails encryptionCredentialDetails;
        /// <summary>
        /// Selects the service in the request methods. CLOUD uses the cloud API, and any other
        /// value takes the local branch.
        /// </summary>
        private ConnectionType connectionType;

        public DAL()
        {
            Logger.Log(LoggingLevel.Debug, "Create communication DAL");
        }

        #region Public methods

        /// <summary>
        /// Only the first call builds the client. Once client is set, later calls only overwrite
        /// connectionType, and the endpoints, keys and credentials from the first call stay in
        /// effect.
        /// </summary>
        public void InitializeConnection(string environment, string apiKey, string merchantId, ConnectionType connectionType,
            string ipAddress, string keyIdentifier, string password)
        {
            this.connectionType = connectionType;
            if (client == null)
            {
                var config = new Config();
                if (connectionType == ConnectionType.CLOUD)
                {
                    config.Endpoint = $"https://pal-{environment.ToLower()}.adyen.com/";
                    config.CloudApiEndPoint = $"https://terminal-api-{environment.ToLower()}.adyen.com/sync";
                    config.HppEndpoint = $"https://{environment.ToLower()}.adyen.com/hpp";

                    config.MerchantAccount = merchantId;
                    config.XApiKey = apiKey;
                }
                else if (connectionType == ConnectionType.LOCAL)
                {
                    // The local service receives these details with each request. The key
                    // identifier and password come from the caller, and both version numbers are
                    // fixed at 1.
                    encryptionCredentialDetails = new EncryptionCredentialDetails
                    {
                        AdyenCryptoVersion = 1,
                        KeyIdentifier = keyIdentifier,
                        Password = password,
                        KeyVersion = 1
                    };

                    // Local requests go to the terminal's own address on port 8443 under /nexo/.
                    // No XApiKey is put in the config on this path.
                    config.Endpoint = $"https://{ipAddress}:8443/nexo/";
                    config.MerchantAccount = merchantId;
                }
                else
                {
                    // Thrown before any client exists, so client stays null and a later call can
                    // still build it.
                    throw new EAException(EAException.EAErrorCode.UnknownConnectionType, "Unknown Connection type: " + connectionType.ToString());
                }

                // This is an exact, case-sensitive match. Only "LIVE" selects Environment.Live,
                // and every other string, including "live", selects Environment.Test.
                if (environment.Equals("LIVE"))
                {
                    client = new Client(apiKey, Environment.Live);
                }
                else
                {
                    client = new Client(apiKey, Environment.Test);
                }
                // Assigned after construction so that the Client uses the endpoints and merchant
                // account set above.
                client.Config = config;
                // Sends the library's log messages to OnLogReceived.
                client.LogCallback += this.OnLogReceived;

                // Certificate validation is switched off only for LOCAL, where requests go
                // straight to the terminal's IP over HTTPS. Cloud connections keep it on.
                client.Config.SkipCertValidation = connectionType == ConnectionType.LOCAL;
            }
        }

        /// <summary>
        /// Returns the parsed terminal reply. The synchronous library call runs inside Task.Run so
        /// the caller's thread is not blocked. Any exception it throws surfaces at the await and is
        /// caught below.
        /// </summary>
        public async Task<SaleToPOIResponse> ProcessTransactionAsync(SaleToPOIRequest requestData)
        {
            try
            {
                return await Task.Run(() =>
                {
                    if (this.connectionType == ConnectionType.CLOUD)
                    {
                        var service = new PosPaymentCloudApi(client);
                        return service.TerminalApiCloudSync(requestData);
                    }
                    else
                    {
                        var service = new PosPaymentLocalApi(client);
                        return service.TerminalApiLocal(requestData, this.encryptionCredentialDetails);
                    }
                });
            }
            catch (Exception ex)
            {
                // if this is the issue, then a checkPayment request is needed
                if (ex is WebException && ex.Message.Contains("The operation has timed out."))
                {
                    // The match is on the message text, so only a WebException whose message
                    // contains that exact phrase counts as a timeout.
                    throw new EAException(EAException.EAErrorCode.RequestTimedOut, $"DAL exception {ex}", ex);
                }

                // Every other failure becomes IntegrationError, with the original exception kept
                // as the inner one.
                throw new EAException(EAException.EAErrorCode.IntegrationError, $"DAL exception {ex}", ex);
            }
        }

        /// <summary>
        /// Uses the same cloud-or-local routing as ProcessTransactionAsync but returns the
        /// library's raw reply string. Here every failure, timeouts included, maps to
        /// IntegrationError.
        /// </summary>
        public async Task<string> ProcessTransactionRawAsync(SaleToPOIRequest requestData)
        {
            try
            {
                return await Task.Run(() =>
                {
                    if (this.connectionType == ConnectionType.CLOUD)
                    {
                        var service = new PosPaymentCloudApi(client);
                        return service.TerminalApiCloudSyncRaw(requestData);
                    }
                    else
                    {
                        var service = new PosPaymentLocalApi(client);
                        return service.TerminalApiLocalRaw(requestData, this.encryptionCredentialDetails);
                    }
                });
            }
            catch (Exception ex)
            {
                throw new EAException(EAException.EAErrorCode.IntegrationError, $"DAL exception {ex}", ex);
            }
        }

        /// <summary>
        /// Returns true only when the terminal answers with a DiagnosisResponse that reports
        /// success. A null payload, an EventNotification, a reply with neither status block, or any
        /// exception all give false. The timeout argument is applied to the shared client config
        /// for this one call.
        /// </summary>
        public async Task<bool> DiagnosticsAsync(string terminalId, int timeout)
        {
            return await Task.Run(async () =>
            {
                bool success = false;

                // The header is built here rather than by RequestConstructor, so it does not
                // change LastServiceId. ServiceID is the ten-digit day-to-hundredths timestamp,
                // and SaleID is the merchant account.
                var request = new SaleToPOIRequest
                {
                    MessageHeader = new MessageHeader
                    {
                        ProtocolVersion = "3.0",
                        MessageClass = "Service",
                        MessageType = "Request",
                        MessageCategory = "Diagnosis",
                        ServiceID = DateTime.Now.ToString("ddHHmmssff"),
                        SaleID = client.Config.MerchantAccount,
                        POIID = terminalId
                    },

                    MessagePayload = new DiagnosisRequest
                    {
                        HostDiagnosisFlag = true,
                    }
                };
                
                // Saved before the override so the finally block can restore it even when the
                // request throws.
                int paymentTimeout = client.Config.Timeout;
                try
                {
                    client.Config.Timeout = timeout;

                    // An EAException from ProcessTransactionAsync is caught below and logged, so
                    // it never reaches the caller.
                    var response = await ProcessTransactionAsync(request);

                    if (response.MessagePayload != null)
                    {
                        if (response.MessagePayload is DiagnosisResponse)
                        {
                            var diagnosisResponse = (DiagnosisResponse)response.MessagePayload;
                            if (diagnosisResponse.HostStatus != null)
                            {
                                // Only the first HostStatus entry is checked. An empty array
                                // throws here, is caught below and ends as false.
                                var hostAccessible = diagnosisResponse.HostStatus[0].IsReachableFlag;
                                // Both conditions must hold. A Result of "Success" with an
                                // unreachable host still gives false.
                                success = diagnosisResponse.Response.Result.Equals("Success") && hostAccessible;
                            }
                            else if (diagnosisResponse.POIStatus != null)
                            {
                                // Used only when no HostStatus came back. The terminal itself must
                                // report GlobalStatus "OK" and working communication.
                                success = diagnosisResponse.POIStatus.GlobalStatus.Equals("OK") && diagnosisResponse.POIStatus.CommunicationOKFlag;
                            }
                        }
                        else if (response.MessagePayload is EventNotification)
                        {
                            var eventNotification = (EventNotification)response.MessagePayload;
                            // An EventNotification in place of the diagnosis reply is logged, and
                            // success stays false.
                            Logger.Log(LoggingLevel.Error, string.Format("Diagnosis not successful, EventToNotify={0}; EventDetails={1}", eventNotification.EventToNotify, eventNotification.EventDetails));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged, not rethrown, so diagnostics report false instead of
                    // raising an exception.
                    Logger.Log(LoggingLevel.Error, "Exception thrown when sending Diagnostics request, message=" + e.Message);
                }
                finally
                {
                    // The client is shared: the payments that follow keep their own timeout.
                    client.Config.Timeout = paymentTimeout;
                }

                return success;
            });

        }

        #endregion



        #region Local methods

        /// <summary>
        /// Forwards each library log message at Verbose level.
        /// </summary>
        private void OnLogReceived(string message)
        {
            Logger.Log(LoggingLevel.Verbose, message);
        }
#endregion
    }
}
