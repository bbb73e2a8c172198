/*
 * Empty message type whose shared Default instance is published when the collection popup closes.
 */
using UniRx;

public struct CollectionCloseMessage
{
    public static readonly CollectionCloseMessage Default;
}
