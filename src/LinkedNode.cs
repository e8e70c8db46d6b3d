/*
 * Wraps a value along with next and previous LinkedListNode references, which are read through
 * Next and Previous.
 */
using System.Collections.Generic;

internal class LinkedNode<T> 
{
    private LinkedListNode<T> next;

    public T Value;

    private LinkedListNode<T> previous;

    public LinkedNode(T value)
    {
        this.Value = value;
    }

    public LinkedListNode<T> Next()
    {
        return next;
    }

    public LinkedListNode<T> Previous()
    {
        return previous;
    }
}
