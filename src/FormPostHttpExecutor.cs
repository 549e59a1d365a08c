/*
 * Runs URL-encoded form POSTs through one shared HttpClient and lets the caller poll for the
 * outcome instead of awaiting it. sendRequest starts Post, whose continuations run on the thread
 * pool and turn every outcome into an Answer holding a status and the body. getStatus and
 * getResponse read that Answer only once the task has completed, and give WAITING or null before
 * then. isReady is the only place the Init callbacks fire, at most once per request, so they run
 * on whichever thread polls it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Sends one form POST at a time with HttpClient; the answer comes in on a worker thread and is
/// picked up by polling isReady, which also calls the Init callbacks once per request.
/// </summary>
public class FormPostHttpExecutor : HttpExecutor
{
    /// <summary>
    /// Shared by every instance so connections are reused; each request's own time limit comes from
    /// the token made in Post.
    /// </summary>
    private static readonly HttpClient client = new HttpClient();

    private readonly TimeSpan timeout;
    private Action onError = delegate { };
    private Action onSuccess = delegate { };

    private Task<Answer> request;
    private bool answerReported;

    private class Answer
    {
        public HttpRequestStatus status;
        public string response;
    }

    public FormPostHttpExecutor(float timeoutSeconds)
    {
        timeout = TimeSpan.FromSeconds(timeoutSeconds);
    }

    public void Init(Action OnError, Action OnSuccess)
    {
        onError = OnError;
        onSuccess = OnSuccess;
    }

    public void sendRequest(string hostname, Dictionary<string, string> variables)
    {
        // Cleared before the new task starts so that its answer gets its own callback; a request
        // still in flight is replaced, and its answer is never read.
        answerReported = false;
        request = Post(hostname, variables);
    }

    public bool isReady()
    {
        if (request == null || !request.IsCompleted)
        {
            return false;
        }

        if (!answerReported)
        {
            answerReported = true;
            // Result does not block here because the task has already completed; only OK counts as
            // success, so an empty 2xx body still calls onError.
            if (request.Result.status == HttpRequestStatus.OK)
            {
                onSuccess();
            }
            else
            {
                onError();
            }
        }
        return true;
    }

    public HttpRequestStatus getStatus()
    {
        if (request == null || !request.IsCompleted)
        {
            return HttpRequestStatus.WAITING;
        }
        return request.Result.status;
    }

    public string getResponse()
    {
        if (request == null || !request.IsCompleted)
        {
            return null;
        }
        return request.Result.response;
    }

    private async Task<Answer> Post(string url, Dictionary<string, string> variables)
    {
        Answer answer = new Answer();
        // The token covers both the POST and the reading of the body: with 2.5 seconds given,
        // headers after 2 seconds and a body a second later still end as ERROR_TIMEOUT.
        using (CancellationTokenSource cancel = new CancellationTokenSource(timeout))
        {
            try
            {
                HttpResponseMessage message = await client.PostAsync(url, new FormUrlEncodedContent(variables), cancel.Token).ConfigureAwait(false);
                // A non-2xx status throws here and ends as ERROR_OTHER, with response left null.
                message.EnsureSuccessStatusCode();
                answer.response = await message.Content.ReadAsStringAsync(cancel.Token).ConfigureAwait(false);
                answer.status = string.IsNullOrEmpty(answer.response) ? HttpRequestStatus.ERROR_EMPTY_RESPONSE : HttpRequestStatus.OK;
            }
            catch (OperationCanceledException)
            {
                // HttpClient's own timeout also surfaces as a TaskCanceledException, which is a
                // subclass, so it lands here too.
                answer.status = HttpRequestStatus.ERROR_TIMEOUT;
            }
            catch (Exception)
            {
                answer.status = HttpRequestStatus.ERROR_OTHER;
            }
        }
        return answer;
    }
}
