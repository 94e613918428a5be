/*
 * A window type that adds no behavior beyond WindowBase.
 */
using Mimenia.SDK.GUI;

public class UISuperFriendly : WindowBase { }
