/*
 * Defines a factory contract that builds an IResponder for a given Uri.
 */
using System;

namespace IAMResponder.Interrfaces
{
    public interface IResponderManager
    {
        IResponder CreateResponder(Uri uri);
    }
}
