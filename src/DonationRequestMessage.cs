/*
 * A text message carrying a tank donation request: the requester's id and alias, the request time,
 * the tank, the request limit and how many items have been received.
 */
using System;
using LeanCloud.Realtime;

public class DonationRequestMessage : TextMessage
{
    public DonationRequestMessage() { }

    public DonationRequestMessage(int userId, string sendAlias, long requestTime, int tankId, int limit, int receiveNum)
    {
        this.UserId = userId;
        SendAlias = sendAlias;
        this.RequestTime = requestTime;
        this.TankId = tankId;
        this.Limit = limit;
        this.ReceiveNum = receiveNum;

        Sent = true;
        // RequestTime is in seconds and is scaled by 1000 for the base timestamp, so 1500 becomes
        // 1500000.
        base.ServerTimestamp = requestTime * 1000;
    }

    public int UserId { get; set; }
    /// <summary>
    /// 请求的时间(s)
    /// </summary>
    public long RequestTime { get; set; }
    /// <summary>
    /// 坦克Id
    /// </summary>
    public int TankId { get; set; }
    /// <summary>
    /// 请求上限
    /// </summary>
    public int Limit { get; set; }
    /// <summary>
    /// 接收到物品的数量
    /// </summary>
    public int ReceiveNum { get; set; }

    public override string ToString()
    {
        // Placeholder {5} is SendAlias, so the alias prints first even though it is passed last.
        return String.Format("useralias : {5}, userid : {0}, RequestTime : {1}, TankId : {2}, Limit : {3}, ReceiveNum : {4}",
            UserId, RequestTime, TankId, Limit, ReceiveNum, SendAlias);

    }
}
