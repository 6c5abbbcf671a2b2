// Browser functions the app calls through JS interop.

// Keeps a log view scrolled to its newest line.
window.scrollToBottom = (element) => {
    if (element) element.scrollTop = element.scrollHeight;
};
