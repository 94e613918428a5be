/*
 * A hint window that adds nothing to what WindowBase does.
 */
using Mimenia.SDK.GUI;

public class UIHintInterface : WindowBase { }
