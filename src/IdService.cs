/*
 * Hands out increasing uint ids from a shared static counter, starting at 1.
 */
using UnityEngine;

/**
 * Id生成器服务 
 */
public class IdService{

	//0要么错误,要么是临时注册的实体对象ID
	public static uint nextId = 0;
	public static uint GetNextId(){
		return ++nextId;
	}
}
