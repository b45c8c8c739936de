// Stand-in for Xamarin.Essentials' MainThread: the host has one thread of control, so the action runs at once.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
