/*
 * Runs queued request delegates one at a time through static state. Each HttpPush call adds one
 * entry to each of four parallel queues: the delegate, two parameter slots and a result handler.
 * StartPacket stores an optional completion callback and starts SendPacket. SendPacket dequeues
 * one entry and calls its delegate with a callback. When that callback fires, the matching result
 * handler is dequeued and resultCall runs it, then sends the next entry. A request therefore
 * starts only after the previous one has reported back. Once the queue is empty, the completion
 * callback runs and ClearPacket drops all queues, so the next push starts a fresh batch.
 */
using System;
using System.Collections;

public class NetworkManager
{
    /// <summary>
    /// Stays null until the first push or CreatePacket. A null queue is read as "no packets".
    /// </summary>
    static Queue packetList = null;
    static Queue param1List;
    static Queue param2List;
    static Queue resultHandlerList;

    static System.Action allCompleteHandler;
    static System.Action<object, string> resultHandler;

    /// <summary>
    /// Replaces the queues with empty ones and drops the completion callback, so anything already
    /// queued is lost.
    /// </summary>
    public static void CreatePacket()
    {
        packetList = new Queue();
        param1List = new Queue();
        param2List = new Queue();
        resultHandlerList = new Queue();
        allCompleteHandler = null;
    }


    public static void ClearPacket()
    {
        packetList = null;
        param1List = null;
        param2List = null;
        resultHandlerList = null;
        allCompleteHandler = null;
    }



    static Action<object, string> reserveHandler1;
    static Action<object, string> reserveHandler2;
    static Action<object, string> reserveHandler3;

    /// <summary>
    /// Runs the caller's handler first and only then continues the chain. If a handler pushes new
    /// entries, they are sent within the same batch.
    /// </summary>
    public static void resultCall(Action<object, string> handler, object data, string err)
    {
        if (handler != null) handler(data, err);
        SendPacket();
    }

    /// <summary>
    /// Overwrites any earlier completion callback. With an empty queue and a non-null handler, the
    /// handler runs at once and the state is cleared.
    /// </summary>
    public static void StartPacket(System.Action handler = null)
    {
        allCompleteHandler = handler;
        SendPacket();
    }

    static void SendPacket()
    {
        // With nothing pushed, or after ClearPacket, packetList is null and the queue counts as empty.
        if (packetList != null && packetList.Count > 0)
        {
            //Dequeue는 Queue에서 오브젝트를 제거하고 반환합니다.
            object param1 = param1List.Dequeue();
            object param2 = param2List.Dequeue();

            // The delegate's final bool argument is always true here.
            bool isWatiPanel = true;

            // The "null" string is the placeholder the push overloads enqueue for a missing
            // parameter. Testing param1 and then param2 picks the delegate shape to cast to. Any
            // parameter whose ToString() returns "null" is treated as absent as well.
            if (param1 != null && param1.ToString() != "null")
            {
                if (param2 != null && param2.ToString() != "null")
                {
                    Action<object, object, Action<object, string>, bool> item = (Action<object, object, Action<object, string>, bool>)packetList.Dequeue();

                    item(param1, param2, (data, err) => {

                        // The result handler is dequeued only when the delegate reports back.
                        // Because requests run one at a time, this handler is the one pushed with
                        // the same entry.
                        resultHandler = (Action<object, string>)resultHandlerList.Dequeue();

                        resultCall(resultHandler, data, err);
                    }, isWatiPanel);
                }
                else
                {
                    Action<object, Action<object, string>, bool> item = (Action<object, Action<object, string>, bool>)packetList.Dequeue();

                    item(param1, (data, err) => {

                        resultHandler = (Action<object, string>)resultHandlerList.Dequeue();

                        resultCall(resultHandler, data, err);
                    }, isWatiPanel);
                }
            }
            else
            {
                Action<Action<object, string>, bool> item = (Action<Action<object, string>, bool>)packetList.Dequeue();


                item((data, err) => {

                    resultHandler = (Action<object, string>)resultHandlerList.Dequeue();

                    resultCall(resultHandler, data, err);
                }, isWatiPanel);
            }
        }
        else if (allCompleteHandler != null)
        {
            allCompleteHandler();
            // Clearing after the callback means a later HttpPush rebuilds the queues through
            // CreatePacket.
            ClearPacket();
        }
    }

    /// <summary>
    /// Overload for a delegate with no parameters. Both parameter queues still get a placeholder so
    /// that all four queues stay the same length.
    /// </summary>
    public static void HttpPush(System.Action<Action<object, string>, bool> item, System.Action<object, string> resultAction)
    {
        if (packetList == null) CreatePacket();
        packetList.Enqueue(item);
        param1List.Enqueue("null");
        param2List.Enqueue("null");

        resultHandlerList.Enqueue(resultAction);
    }

    /// <summary>
    /// Overload for a single parameter; only the second slot gets the placeholder.
    /// </summary>
    public static void HttpPush(System.Action<object, Action<object, string>, bool> item, object param1, System.Action<object, string> resultAction)
    {
        if (packetList == null) CreatePacket();
        packetList.Enqueue(item);
        param1List.Enqueue(param1);
        param2List.Enqueue("null");

        resultHandlerList.Enqueue(resultAction);
    }

    public static void HttpPush(System.Action<object, object, Action<object, string>, bool> item, object param1, object param2, System.Action<object, string> resultAction)
    {
        if (packetList == null) CreatePacket();
        packetList.Enqueue(item);
        param1List.Enqueue(param1);
        param2List.Enqueue(param2);

        resultHandlerList.Enqueue(resultAction);
    }
}
