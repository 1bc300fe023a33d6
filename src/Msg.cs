/*
 * Pairs a message ID with any number of untyped arguments collected through params.
 */
using UnityEngine;
public class Msg {
  public CydaFen.MsgID msgID;
  public System.Object[] data;
  public Msg(CydaFen.MsgID msgID,params System.Object[] data) {
    this.msgID = msgID;
    this.data = data;
  }
}
