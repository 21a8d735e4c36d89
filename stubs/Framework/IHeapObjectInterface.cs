// Replacement for the UI/app framework's IHeapObjectInterface (stand-in): hooks of an object kept in HeapObjectPool.

public interface IHeapObjectInterface
{
    void OnInit();
    void OnPop();
    void OnPush();
}
