/*
 * Queues functions with their arguments and runs them all in parallel with PLINQ, passing each
 * outcome to that task's optional callback. AddTask appends to a shared list, and a derived class
 * then calls Run. Run caps the parallelism from the configuration and hands each callback either
 * the result or the exception the function threw. Run does not clear the list, so a later Run
 * executes every queued task again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProcessingTargetsCore.Interfaces;
using System.Diagnostics;

namespace ProcessingTargetsCore
{
    public  abstract class AbstractBulkPorcessor<T, Tres>
    {
        private IServiceConfiguration Configuration { get; set;  }
        List<WorkTask> _list = new List<WorkTask>();

        public  AbstractBulkPorcessor(IServiceConfiguration configuration=null)
        {
            // A null configuration, including the default argument, throws, so Configuration is
            // set after construction.
            Configuration = configuration ?? throw new ArgumentNullException("container can not be null at AbstractBulkPorcessor ctor");
        }


        int count;

        public virtual void AddTask(Func<T, Tres> funcToQueue, Action<WorkCallback<Tres,T>> callback, T param)
        {
            // Numbers tasks 0, 1, 2 in the order they were added; Run does not use Number.
            _list.Add(new WorkTask(funcToQueue, callback, param, count++));
        }

        protected void Run()
        {
            int workCount = GetThreadCount();
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // Tasks run in no set order, so callbacks may run at the same time on different
            // threads.
            _list.AsParallel().WithDegreeOfParallelism(workCount).ForAll(task =>
            {
                bool isFunctionDone = false;
                try
                {
                    Tres res = task.Function(task.Param);
                    // Because of the filter below, only exceptions from Function reach the
                    // callback; an exception from a callback after success escapes ForAll, wrapped
                    // in an AggregateException.
                    isFunctionDone = true;
                    if (task.Callback != null) task.Callback(new WorkCallback<Tres, T>(res, task.Param));
                }
                catch (Exception ex) when (!isFunctionDone)
                {
                    if (task.Callback != null) task.Callback(new WorkCallback<Tres,T>(task.Param, ex));
                }
            });

            stopWatch.Stop();
        }

        const int DefaultMaxThreadConst = 8;
        private int GetThreadCount()
        {
            int count = Configuration == null ? DefaultMaxThreadConst : Configuration.GetWorkerThreadSettingCount();
            // Clamps to 1..100: a setting of 0 or -3 gives 8, 250 gives 100, and 12 stays 12.
            if (count <= 0)
                count = DefaultMaxThreadConst;
            else if (count > 100)
                count = 100;
            return count;
        }

        class WorkTask
        {
           public readonly int Number;
            public WorkTask(Func<T, Tres> funcToQueue, Action<WorkCallback<Tres, T>> callback, T param , int count)
            {
                Function = funcToQueue;
                Callback = callback;
                Param = param;
                Number = count;
            }

            public Func<T, Tres> Function { get; private set; }

            public Action<WorkCallback<Tres, T>> Callback { get; private set; }

            public T Param { get; private set; }
        }
    }

}
