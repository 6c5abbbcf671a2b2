/*
 * The app's service worker. It caches nothing and leaves every request to the network; it is
 * there so that the browser installs a new version of it when this file changes, which the
 * update prompt listens for (registerForUpdateAvailableNotification in js/app.js). Change the
 * version with each release.
 */
const version = '1';

// A new version waits until the page tells it to take over.
self.addEventListener('message', event => {
    if (event.data === 'skipWaiting') self.skipWaiting();
});

self.addEventListener('activate', event => event.waitUntil(self.clients.claim()));
