/*
 * The level-up window, which adds nothing to WindowBase's open and close behavior.
 */
using Mimenia.SDK.GUI;

public class UILevelUpInterface : WindowBase { }
