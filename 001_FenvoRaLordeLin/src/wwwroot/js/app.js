// Browser functions the app calls through JS interop.

// Keeps the log view of the given element id scrolled to its newest line.
window.scrollToBottom = (id) => {
    const element = document.getElementById(id);
    if (element) element.scrollTop = element.scrollHeight;
};

// Downloads the file at url under the given file name.
window.triggerFileDownload = (fileName, url) => {
    const anchor = document.createElement('a');
    anchor.href = url;
    anchor.download = fileName ?? '';
    anchor.click();
    anchor.remove();
};

// Registers the service worker and calls the .NET method methodName on caller once a new version
// of the worker is installed while an older one controls the page. The new version is then told
// to take over, so the reload the update prompt asks for runs under it.
window.registerForUpdateAvailableNotification = (caller, methodName) => {
    if (!('serviceWorker' in navigator)) return;

    const notify = worker => {
        worker.postMessage('skipWaiting');
        caller.invokeMethodAsync(methodName);
    };
    const track = worker => worker.addEventListener('statechange', () => {
        if (worker.state === 'installed' && navigator.serviceWorker.controller) notify(worker);
    });

    navigator.serviceWorker.register('service-worker.js').then(registration => {
        // A version the browser found while the app was starting may already be installed or installing.
        if (registration.waiting && navigator.serviceWorker.controller) notify(registration.waiting);
        if (registration.installing) track(registration.installing);
        registration.addEventListener('updatefound', () => track(registration.installing));
        registration.update().catch(() => { });
    });
};
