using UnityEngine;
using System.Net.Sockets;

/// <summary>
/// Members without a value count on from the previous one: NONE is 0, SOCKET_DISCONNECT 1, and
/// KILL_ME ends at 76. Inserting a member shifts every later value up to SERVER_CONNECT.
/// </summary>
public enum MSG_TYPE
{
    /// <summary>
    /// The two negative codes sit below NONE, so a check such as type &gt; NONE excludes them.
    /// </summary>
    DETECT_HACKING = -2,				// 해킹 감지
    CONNECT_BREAK = -1,				// 연결 끊김
    NONE,							// 없음

    SOCKET_DISCONNECT,				// 연결 끊김
    SOCKET_CONNECTING,				// 연결 중
    SOCKET_MSGREADY,				// 메시지 전송가능
    SOCKET_MSGWAITING,				// 메시지 서버 응답 대기중이다
    SOCKET_TIMEOUT,					// 연결 시간 초과

    NOTICE_1,						// 업데이트 알림
    NOTICE_2,						// 점검중 알림

    PUBLIC_VALUE,					// 서버에 중요한 정보 획득
    JOIN,							// 계정 생성
    LOGIN,							// 로그인

    SOCIAL_LINK,					// 소셜계정 연동
    LOGIN_SOCIAL,					// 소셜 로그인
    LOGIN_LOSTPASS,					// 로그인 분실용 키 해독하기
    LOGOUT,							// 로그아웃

    FRIEND_CHECK,					// 친구 체크(데이터 유효를 위해 전체 갱신함)
    VALUE_GET_NICK,					// 유저 닉 얻기
    VALUE_GET,
    VALUE_GET_SOCIAL,				// 유저 소셜 정보 획득
    VALUE_SET,
    VALUE_ADD,						// 값설정 (수치 누적형 value)
    VALUE_APPEND,					// 값설정 (문자 누적형 value)
    ARRAY_VALUE_GET,				// 어레이 값 얻기
    ARRAY_VALUE_SET,				//                  설정

    RESET_TIME,						// 서버 타임스템프 획득
    LOG_ADD,						// 로그 쓰기
    LOG_Mid,
    LOG_MAX,						// 로그 최대 수량
    LOG_PATTERN,					// 로그 패턴
    PAKAGE_DB,						// 패키지 DB 획득
    PAKAGE_BUY,						// 패키지 구입
    INVEN_DB,						// 인벤토리 정보획득
    INVEN_NOW,						// 인벤토리 갯수
    INVEN_MONEY,					// 인벤토리 원하는 재화로 얻기
    INVEN_BUY,						// 인벤토리 갖을 돈으로 구매하기
    INVEN_ADD,						// 인벤토리 구매하지 않는 아이템 추가하기
    INVEN_USE,						// 인벤토리 아이템 사용하기 
    INVEN_SELL,						// 인벤토리 소지품 팔기
    INVEN_DEL,						// 인벤토리 소지품 버리기

    MAIL_SAND,						// 우편을 누군가에게 보내기
    MAIL_LIST,						// 리스트 얻기
    MAIL_GET,						// 메일에 아이템 얻기
    MAIL_GET_PART,					// 메일에 아이템 켜기(부분획득)
    MAIL_READ,						// 메일 읽기 이벤트
    MAIL_DEL,						// 메일 삭제하기
    MAIL_ADMIN,						// 관리자가 보낸 메일

    PUSH,							// 푸쉬 
    FIND_ID,						// 아이디 찾기
    PARENT,							// 부모 설정
    PAY_LOG,						// 인앱 결재 로그
    PAY_AD_LOG,						// 인앱 결재 로그
    EXIST,							// 관리 항목

    COUPON,							// 쿠폰 정보 확인
    COUPON_GET,						// 쿠폰 받기

    RANK_INFO,						// 랭킹 획득
    RANK_MY,						// 랭킹 획득

    GACHA_MSG,						// 뽑기 메시지
    GACHA,							// 뽑기

    FRIEND_FIND,					// 아이디 검색
    FRIEND_MY_LIST,					// 친구 목록
    FRIEND_SAND,					// 친구 요청하기
    FRIEND_REQ_LIST,				// 친구요청 목록
    FRIEND_MAX_ADD,					// 친구 최대수 (유료 체크 확인 하는 절차)
    FRIEND_ACCEPT,					// 친구 수락
    FRIEND_DENIED,					// 친구 거절
    FRIEND_DELETE,					// 친구 삭제
    FRIEND_MSG,						// 친구 채팅 

    PVP_ROOMS, // 4v4
    PVP_IN, // 4v4
    PVP_OUT, // 4v4
    PVP_END, // 4v4
    PVP_MSG, // 4v4

    OFFERWALL_VER, // 오퍼월 버전 체크
    OFFERWALL_LIST, // 오퍼월 리스트
    OFFERWALL_INSTALL, // 오퍼월 설치

    RAND_NICK, // 랜덤 닉네임. 서버에 저장 안함. 저장하려면 VALUE_SET 으로 설정할 것

    KILL_ME, //로그아웃 후 계정을 죽인다

    /// <summary>
    /// Explicit restarts at 100, 1000, 1010 and 1100 leave gaps, for example 1006 to 1009 and 1021
    /// to 1099 have no member.
    /// </summary>
    SERVER_CONNECT = 100,			// 서버 연결중.. 
    SERVER_NOTFOUND,				// 서버를 찾을 수 없음
    SERVER_ALERT,					// 서버 자체에서 해킹 유저 탐지

    SERVER_MSG_BAD_CHUNK = 1000,	// 잘못된 명령
    SERVER_MSG_TYPE_NOT_FOUND,		// 메시지 타입 찾을 수 없다
    SERVER_MSG_EMPTY_PACKET,		// 비어있는 메시지 패키지
    SERVER_MSG_SERVER_BUSY,			// 서버사용중임
    SERVER_MSG_DUPLICATE_LOGIN,		// 유저 중복 로그인
    SERVER_MSG_BLOCK_USER,			// 블록되어있는 유저
    /// <summary>
    /// Numbering restarts here, so SOCIAL_TOKENS_EXPIRE is 1020.
    /// </summary>
    SERVER_MSG_FAIL = 1010,			// 명령 수행 실패
    SERVER_MSG_LOGIN_FIRST,			// 로그인 먼저 처리할 것
    SERVER_MSG_REQ_INVALID_VAL,		// 잘못된 요청 값
    SERVER_MSG_NOT_FOUND_ID,		// 아이디가 없을 때
    SERVER_MSG_LOG_OUT_FIRST,		// 로그아웃을 먼저
    SERVER_MSG_ALREADY_USE_VAL,		// 겹치면 안되는 값이 겹침
    SERVER_MSG_NO_PUSH_ID,			// 푸쉬 아이디가 없음
    SERVER_MSG_NO_OS_TYPE,			// OS 타입 서버에 지정안함
    SERVER_MSG_PASSWORD_WRONG,		// 패스워드 틀림
    SERVER_MSG_NO_TASK_PERMISSION,	// 해당 요청을 수행 권한이 없음
    SERVER_MSG_SOCIAL_TOKENS_EXPIRE,// 소셜 토큰 유효기간이 만료됨

    SERVER_MSG_DB_MAINTENANCE = 1100, // 서버 점검 중
}

/// <summary>
/// DISCONNECT is 0 here but MSG_TYPE.SOCKET_DISCONNECT is 1, so casting between the two enums does
/// not match by name.
/// </summary>
public enum SOCKET_STATE
{
    DISCONNECT = 0,
    CONNECTING,		// 접속중
    MSGREADY,		// 메시지 보낼 준비 완료
    MSGWAITING,     // 메시지 서버측 응답 대기중
};

public interface MonoBehaviour_Event
{
	// 네트웍 관련 이벤트
	void Event( MSG_TYPE _msg_type, MSG_paser _msg );
}
