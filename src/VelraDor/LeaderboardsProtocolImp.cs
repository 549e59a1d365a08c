/*
 * Sends leaderboard operations to a server one at a time. Each public operation collects its
 * parameters in a RequestBuilder, which folds them into a single message string, adds a fresh id
 * and a salted SHA-256 signature, and appends the resulting Request to a FIFO queue. Update must
 * be called repeatedly: it starts the head request through the HttpExecutor and, once the executor
 * is ready, removes it and runs its handler, so callbacks run inside Update. Init must run before
 * Update sends anything, since it stores the executor, hostname and salt.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using SimpleJSON;
using UnityEngine;

namespace VelraDor
{
    public class LeaderboardsProtocolImp : LeaderboardsProtocol
    {
        // Constants
        private const int TOKEN_LENGTH = 32;

        // Http clients URLs
        private const string UPDATE_USER_URL = "updateuser";
        /// <summary>
        /// Path segments joined to the hostname with a slash in Update, e.g. hostname "h" and
        /// "reportscore" give "h/reportscore".
        /// </summary>
        private const string CREATE_USER_URL = "createuser";
        private const string JOIN_LEADERBOARDS_URL = "joinleaderboard";
        private const string REPORT_SCORE_URL = "reportscore";
        private const string READ_LEADERBOARDS_URL = "readleaderboard";
        private const string CLAIM_REWARD_URL = "claimreward";

        // Response Codes
        private const int TIMEOUT = 3;

        // Client Request Json Format
        private const string MESSAGE = "message";
        /// <summary>
        /// Every sent request carries only these three form fields; the operation parameters travel
        /// inside the message field.
        /// </summary>
        private const string MESSAGE_ID = "messageId";
        private const string SIGNATURE = "signature";

        // Server Response Json Format
        private const string RESPONSE_STATUS = "responseStatus";
        /// <summary>
        /// Key of the object in a successful response that CustomLeaderboardsJsonParser reads.
        /// </summary>
        private const string LEADERBOARD_INFO = "leaderboardInfo";

        //Params
        private const string LEADERBOARD_TYPE = "leaderboardType";
        /// <summary>
        /// Keys of the key:value pairs that make up the message string.
        /// </summary>
        private const string LEADERBOARD_ID = "leaderboardId";
        private const string USER_ID = "userId";
        private const string SCORE = "score";
        private const string NAME = "name";

        // Leaderboards Update Response
        public System.Action<AllLeaderboardsInfo> OnLeaderboardsUpdateResponse;

        // Server data
        private string secureSalt;

        // Http Requests handling
        private bool executorRunning = false;
        /// <summary>
        /// Pending requests in call order. While executorRunning is true, the head is the request
        /// in flight, because it is only peeked when sent and is dequeued after its response.
        /// </summary>
        private Queue<Request> httpRequests = new Queue<Request>();
        private HttpExecutor httpExecutor;
        private string hostname;

        // This class helps to encapsule the message
        private class Request
        {
            /// <summary>
            /// Holds what Update needs: the path, the form fields for the executor and the handler
            /// for the body.
            /// </summary>
            public Request(string url, System.Action<string> responseHandler)
            {
                variables = new Dictionary<string, string>();
                this.url = url;
                this.responseHandler = responseHandler;
            }

            public void AddVariable(string key, string value)
            {
                // Dictionary.Add throws on a repeated key; Build adds three distinct keys to a
                // fresh Request, so it never repeats one there.
                variables.Add(key, value);
            }

            public string url { get; set; }
            public Dictionary<string, string> variables { get; set; }
            public System.Action<string> responseHandler { get; set; }
        }

        // This class helps to build a request
        private class RequestBuilder
        {
            /// <summary>
            /// Copied when the builder is made, so the builder signs with the salt the field held
            /// at that moment.
            /// </summary>
            private string secureSalt;
            /// <summary>
            /// Each key can be added once per builder, as Dictionary.Add throws on a duplicate.
            /// </summary>
            private Dictionary<string, string> variables = new Dictionary<string, string>();

            public RequestBuilder(string secureSalt)
            {
                this.secureSalt = secureSalt;
            }

            public void AddVariable(string key, string value)
            {
                variables.Add(key, value);
            }

            // Computes the hash and builds a request
            public Request Build(string url, System.Action<string> responseHandler)
            {
                Request req = new Request(url, responseHandler);

                // Pairs are joined as key:value separated by commas, without escaping, in the
                // dictionary's enumeration order, e.g. userId u1 and score 5 give
                // "userId:u1,score:5".
                StringBuilder message = new StringBuilder();
                foreach(KeyValuePair<string, string> entry in variables)
                {
                    // The comma goes before every pair but the first, so there is no leading or
                    // trailing separator.
                    if(message.Length != 0)
                    {
                        message.Append(",");
                    }
                    message.Append(entry.Key).Append(":").Append(entry.Value);
                }
                string messageString = message.ToString();
                req.AddVariable(MESSAGE, messageString);

                // Generate uuid
                string uuid = Guid.NewGuid().ToString();
                // A new GUID per Build makes two identical calls differ in messageId and so in
                // signature.
                req.AddVariable(MESSAGE_ID, uuid);

                CustomLeaderboardsProtocolHash hash = new CustomLeaderboardsProtocolHash();

                // The signature is the hex SHA-256 of salt, message and id concatenated; the salt
                // itself is never sent, only mixed into this hash.
                req.AddVariable(SIGNATURE, hash.Hash(secureSalt, messageString, uuid));

                return req;
            }
        }

        public LeaderboardsProtocolImp()
        {
        }

        /// <summary>
        /// Stores what Update and each builder need; nothing is sent until Update runs.
        /// </summary>
        public override void Init(HttpExecutor httpExecutor, string hostname, string secureSalt)
        {
            this.httpExecutor = httpExecutor;
            this.secureSalt = secureSalt;
            this.hostname = hostname;
        }
        /// <summary>
        /// Runs in two phases: first it finishes the request in flight if the executor is ready,
        /// then it starts the next one if idle. A request queued by a handler in the first phase
        /// can thus be sent in the same call.
        /// </summary>
        public override void Update()
        {
            // Handle httpRequest
            if(executorRunning && httpExecutor.isReady())
            {
                HttpRequestStatus status = httpExecutor.getStatus();
                // The request removed here is the one peeked and sent earlier, so responses and
                // handlers stay paired in order.
                Request request = httpRequests.Dequeue();
                // Cleared before the handler runs, so a handler that throws does not stop the
                // queue.
                executorRunning = false;

                if(status == HttpRequestStatus.OK)
                {
                    request.responseHandler(httpExecutor.getResponse());
                }
                else
                {
                    // Any status other than OK reaches the handler as a null body, so it gets no
                    // detail on why the request failed.
                    request.responseHandler(null);
                }
            }

            if(!executorRunning && httpRequests.Count > 0)
            {	
                // Peek leaves the request at the head until its response is handled in a later
                // call.
                Request request = httpRequests.Peek();
                httpExecutor.sendRequest(hostname + "/" + request.url, request.variables);
                executorRunning = true;
            }
        }

        /// <summary>
        /// Reads the responseStatus string and maps it to the ResponseStatus member of that name;
        /// an unparsable body, a missing field or an unknown name all yield NOT_LEGIT.
        /// </summary>
        private ResponseStatus GetResponseStatusFromServer(string response)
        {
            try
            {
                JSONNode jsonResponse = JSON.Parse(response);
                // Enum.Parse is case-sensitive here, so "OK" maps to OK but "ok" throws and falls
                // to NOT_LEGIT; a numeric string is accepted and cast to that value.
                return (ResponseStatus) Enum.Parse(typeof(ResponseStatus), jsonResponse[RESPONSE_STATUS].Value);
            }
            catch(Exception e)
            {
                return ResponseStatus.NOT_LEGIT;
            }
        }

        /**
         *  This method posts the score to the leaderboard server.
         *  @param leaderboardID The leaderboard to be updated.
         *  @param userID The user info to be updated.
         *  @param score New score to be considered for the given leaderboard and user.
         **/  
        public override void ReportScore(string leaderboardId, string userID, int score, System.Action<LeaderboardResponse<LeaderboardInfo>> callback)
        {
            // The salt is taken from the field now; the request is only sent on a later Update.
            RequestBuilder builder = new RequestBuilder(secureSalt);
            builder.AddVariable(LEADERBOARD_ID, leaderboardId);
            builder.AddVariable(USER_ID, userID);
            // The score is sent as its decimal text, e.g. 1500 becomes "score:1500" in the
            // message.
            builder.AddVariable(SCORE, score.ToString());

            // Reports success only when the status is OK and nothing threw; since Parse returns
            // null instead of throwing, a success can still carry a null value.
            Request req = builder.Build(REPORT_SCORE_URL, (string response) =>
            {
                LeaderboardInfo info = null;
                bool isSuccess = false;
                // ERROR remains only if an exception occurs before the status is read; otherwise
                // it holds the server's status or NOT_LEGIT.
                ResponseStatus responseStatus = ResponseStatus.ERROR;
                try
                {
                    // The body is parsed here for the leaderboardInfo lookup and again inside
                    // GetResponseStatusFromServer for the status.
                    JSONNode jsonResponse = JSON.Parse(response);
                    responseStatus = GetResponseStatusFromServer(response);
                    if(responseStatus == ResponseStatus.OK)
                    {
                        info = new CustomLeaderboardsJsonParser().Parse(jsonResponse[LEADERBOARD_INFO]);
                        isSuccess = true;
                    }
                    else
                    {
                        isSuccess = false;
                    }
                }
                catch(Exception e)
                {
                    isSuccess = false;
                }

                LeaderboardResponse<LeaderboardInfo> lbResponse = new LeaderboardResponse<LeaderboardInfo>();
                lbResponse.isSuccess = isSuccess;
                lbResponse.responseStatus = responseStatus;
                lbResponse.value = info;
                // The unparsed body is always passed on, null when the HTTP status was not OK.
                lbResponse.rawResponse = response;
                callback(lbResponse);
            });

            // Only queued here; it waits behind any earlier requests.
            this.httpRequests.Enqueue(req);
        }

        /**
         *  This method joins an user to a leaderboard.
         *  @param userId The user ID.
         *  @param leaderboardType The leaderboard type you want to join
         *  @param callback Gets called after a response is given (leaderboard info with userId as parameter is also given)
         **/          
        public override void JoinLeaderboard(string userId, string leaderboardType, Action<LeaderboardResponse<LeaderboardInfo>> callback)
        {
            RequestBuilder builder = new RequestBuilder(secureSalt);
            builder.AddVariable(USER_ID, userId);
            builder.AddVariable(LEADERBOARD_TYPE, leaderboardType);

            // Same handling as ReportScore: success needs an OK status, and the parsed leaderboard
            // becomes the value.
            Request req = builder.Build(JOIN_LEADERBOARDS_URL,(string response) => 
            {

                LeaderboardInfo info = null;
                bool isSuccess = false;
                ResponseStatus responseStatus = ResponseStatus.ERROR;
                try
                {
                    JSONNode jsonResponse = JSON.Parse(response);
                    responseStatus = GetResponseStatusFromServer(response);

                    if(responseStatus == ResponseStatus.OK)
                    {
                        info = new CustomLeaderboardsJsonParser().Parse(jsonResponse[LEADERBOARD_INFO]);
                        isSuccess = true;
                    }
                    else
                    {
                        isSuccess = false;
                    }
                }
                catch(Exception e)
                {
                    isSuccess = false;
                }

                LeaderboardResponse<LeaderboardInfo> lbResponse = new LeaderboardResponse<LeaderboardInfo>();
                lbResponse.isSuccess = isSuccess;
                lbResponse.responseStatus = responseStatus;
                lbResponse.value = info;
                lbResponse.rawResponse = response;
                callback(lbResponse);
            });

            // Nothing is sent here; Update dispatches it once earlier requests finish.
            httpRequests.Enqueue(req);
        }

        /**
         * This method reads a leaderboard.
         * @param userId The user ID.
         * @param leaderboardId The leaderboard to be read.
         **/
        public override void ReadLeaderboard(string userId, string leaderboardId, Action<LeaderboardResponse<LeaderboardInfo>> callback)
        {
            RequestBuilder builder = new RequestBuilder(secureSalt);
            builder.AddVariable(USER_ID, userId);
            builder.AddVariable(LEADERBOARD_ID, leaderboardId);

            // Handled like ReportScore and JoinLeaderboard, with the read leaderboard as the
            // value.
            Request req = builder.Build(READ_LEADERBOARDS_URL, (string response) =>
            {
                LeaderboardInfo info = null;
                bool isSuccess = false;
                ResponseStatus responseStatus = ResponseStatus.ERROR;
                try
                {
                    JSONNode jsonResponse = JSON.Parse(response);
                    responseStatus = GetResponseStatusFromServer(response);

                    if(responseStatus == ResponseStatus.OK)
                    {
                        info = new CustomLeaderboardsJsonParser().Parse(jsonResponse[LEADERBOARD_INFO]);
                        isSuccess = true;
                    }
                    else
                    {
                        isSuccess = false;
                    }
                }
                catch(Exception e)
                {
                    isSuccess = false;
                }

                LeaderboardResponse<LeaderboardInfo> lbResponse = new LeaderboardResponse<LeaderboardInfo>();
                lbResponse.isSuccess = isSuccess;
                lbResponse.responseStatus = responseStatus;
                lbResponse.value = info;
                lbResponse.rawResponse = response;
                callback(lbResponse);
            });

            httpRequests.Enqueue(req);
        }

        /**
         *  This method updates the user display name.
         *  @param userID The user ID.
         *  @param newName New Name.
         **/
        public override void UpdateUser(string userID, string newName, Action<LeaderboardResponse<bool>> callback)
        {
            RequestBuilder paramsObject = new RequestBuilder(secureSalt);
            paramsObject.AddVariable(USER_ID, userID);
            paramsObject.AddVariable(NAME, newName);

            // Only the status decides the outcome; value is never set, so it keeps bool's default
            // false and callers should read isSuccess.
            Request req = paramsObject.Build(UPDATE_USER_URL, (string response) =>{
                bool isUpdated = true;
                ResponseStatus responseStatus = ResponseStatus.ERROR;
                LeaderboardResponse<bool> lbResponse = new LeaderboardResponse<bool>();
                try
                {
                    JSONNode jsonResponse = JSON.Parse(response);
                    responseStatus = GetResponseStatusFromServer(response);

                    if(responseStatus == ResponseStatus.OK)
                    {
                        isUpdated = true;
                    }
                    else
                    {
                        isUpdated = false;
                    }
                }
                catch(Exception e)
                {
                    isUpdated = false;
                }

                lbResponse.isSuccess = isUpdated;
                lbResponse.responseStatus = responseStatus;
                lbResponse.rawResponse = response;
                callback(lbResponse);
            });

            this.httpRequests.Enqueue(req);
        }

        /**
         *  This method marks a leaderboard as claimed.
         *  @param leaderboardID The leaderboard to be claimed.
         *  @param userID The user id of the leaderboard to be claimed..
         **/
        public override void ClaimReward(string leaderboardId, string userID, Action<LeaderboardResponse<bool>> callback)
        {
            RequestBuilder paramsObject = new RequestBuilder(secureSalt);
            paramsObject.AddVariable(USER_ID, userID);
            paramsObject.AddVariable(LEADERBOARD_ID, leaderboardId);

            // Same status check as UpdateUser; the callback gets isSuccess and responseStatus, and
            // rawResponse is left unassigned.
            Request req = paramsObject.Build(CLAIM_REWARD_URL, (string response) => {
                bool isClaimed = true;
                ResponseStatus responseStatus = ResponseStatus.ERROR;
                LeaderboardResponse<bool> lbResponse = new LeaderboardResponse<bool>();
                try
                {
                    JSONNode jsonResponse = JSON.Parse(response);
                    responseStatus = GetResponseStatusFromServer(response);
                    if(responseStatus == ResponseStatus.OK)
                    {
                        isClaimed = true;
                    }
                    else
                    {
                        isClaimed = false;
                    }
                }
                catch(Exception e)
                {
                    isClaimed = false;
                }
                
                lbResponse.isSuccess = isClaimed;
                lbResponse.responseStatus = responseStatus;
                callback(lbResponse);
            });

            this.httpRequests.Enqueue(req);
        }

        /**
         *  This method creates a leaderboard user.
         **/
        public override void CreateUser(string userID, string name, Action<LeaderboardResponse<bool>> callback)
        {
            RequestBuilder paramsObject = new RequestBuilder(secureSalt);
            paramsObject.AddVariable(USER_ID, userID);
            paramsObject.AddVariable(NAME, name);

            // Same status-only handling as UpdateUser, with the raw body attached.
            Request req = paramsObject.Build(CREATE_USER_URL, (string response) => {
                bool isCreated = true;
                ResponseStatus responseStatus = ResponseStatus.ERROR;
                LeaderboardResponse<bool> lbResponse = new LeaderboardResponse<bool>();
                try
                {
                    JSONNode jsonResponse = JSON.Parse(response);
                    responseStatus = GetResponseStatusFromServer(response);
                    if(responseStatus == ResponseStatus.OK)
                    {
                        isCreated = true;
                    }
                    else
                    {
                        isCreated = false;
                    }
                }
                catch(Exception e)
                {
                    isCreated = false;
                }

                lbResponse.isSuccess = isCreated;
                lbResponse.responseStatus = responseStatus;
                lbResponse.rawResponse = response;
                callback(lbResponse);
            });

            this.httpRequests.Enqueue(req);
        }
    }
}
