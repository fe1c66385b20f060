/*
 * Carries one task's parameter together with either its result or the exception thrown by its
 * function.
 */
using System;

namespace ProcessingTargetsCore
{
    public class WorkCallback<Tres,T>
    {
        public WorkCallback(Tres result, T param)
        {
            Result = result;
            Param = param;
        }

        /// <summary>
        /// Result stays default(Tres) here, so a non-null Exception is what marks a failure.
        /// </summary>
        public WorkCallback(T param, Exception exception)
        {
            Exception = exception;
            Param = param;
        }



        public Exception Exception { get; set; }

        public Tres Result { get; private set; }

        public T Param { get; set; }
    }
}
