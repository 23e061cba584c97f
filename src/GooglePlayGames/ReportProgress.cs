/*
 * Callback shape for reporting progress on an id, answering with success.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
