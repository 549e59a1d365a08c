/*
 * Declares a request executor that reports through error and success callbacks, or through polling
 * of readiness, status and response text.
 */
using System;
using System.Collections.Generic;

public interface HttpExecutor
{
    void Init(Action OnError, Action OnSuccess);
    void sendRequest(string hostname, Dictionary<string, string> variables);
    bool isReady();
    HttpRequestStatus getStatus();
    string getResponse();
}

public enum HttpRequestStatus
{
    OK = 0,
    WAITING = 1,
    ERROR_EMPTY_RESPONSE = 2,
    ERROR_TIMEOUT = 3,
    ERROR_OTHER = 4
}
