/*
 * Lets JavaScript in a web view pass a string to the page's Forms element: the exported
 * invokeAction call finds the renderer through a weak reference and forwards the data to its
 * Element.
 */
using System;
using Android.Webkit;
using JavaInterop=Java.Interop;

namespace TelneTra.Droid {
    public class JSBridge : Java.Lang.Object {
        private readonly WeakReference<Renderers.AuthenticatedPayWebViewRenderer> authPayWebViewRenderer;
        public JSBridge (Renderers.AuthenticatedPayWebViewRenderer authPayRenderer){
            this.authPayWebViewRenderer = new WeakReference<Renderers.AuthenticatedPayWebViewRenderer>(authPayRenderer);
        }

        [JavaInterop.Export ("invokeAction") , JavascriptInterface]
        public void InvokeAction (string data) {
            Renderers.AuthenticatedPayWebViewRenderer authPayRenderer;
            // The bridge does not keep the renderer alive, so calls that arrive after it is
            // collected are dropped.
            if (this.authPayWebViewRenderer != null && this.authPayWebViewRenderer.TryGetTarget(out authPayRenderer))
            {
                authPayRenderer.Element.InvokeAction(data);
            }
        }
    }
}
