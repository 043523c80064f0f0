/*
 * Java-style unit of work run through one parameterless method.
 */
namespace com.almevan.compatibility.java
{
	public interface Runnable
	{
        void run();
	}
}
