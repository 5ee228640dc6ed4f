/*
 * Declares a delegate taking an id, a progress value and a callback that receives a bool.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
