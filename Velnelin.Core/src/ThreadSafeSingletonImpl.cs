/*
 * Creates one shared T per closed generic type, on first use, with double-checked locking. The
 * locked recheck stops two threads from both creating one. The barrier keeps the constructor's
 * writes ahead of publishing the reference.
 */
namespace Velnelin.Core
{
   public sealed class ThreadSafeSingletonImpl<T> where T : class, new()
   {
      public static T Instance
      {
         get
         {
            if (instance_ == null)
            {
               lock (guard_)
               {
                  if (instance_ == null)
                  {
                     T final = new T();
                     System.Threading.Thread.MemoryBarrier();
                     instance_ = final;
                  }
               }
            }
            return instance_;
         }
      }

      private static T instance_;
      private static object guard_ = new object();
   }
}
