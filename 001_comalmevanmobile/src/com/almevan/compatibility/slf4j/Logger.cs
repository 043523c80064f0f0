using System;

namespace com.almevan.compatibility.slf4j
{
    /// <summary>
    /// slf4j-style logger for shared code; lines go to standard error with the class name.
    /// </summary>
    public class Logger
    {
        private readonly String name;

        private Logger(String name)
        {
            this.name = name;
        }

        public static Logger getLogger(Type type)
        {
            return new Logger(type.Name);
        }

        public void info(String message)
        {
            Console.Error.WriteLine(name + ": " + message);
        }
    }

    /// <summary>
    /// A named unit of work for the main thread.
    /// </summary>
    public class Runnable : java.Runnable
    {
        private readonly Action action;
        private readonly String name;

        public Runnable(Action action, String name)
        {
            this.action = action;
            this.name = name;
        }

        public void run()
        {
            action();
        }

        public override String ToString()
        {
            return name;
        }
    }
}
