/*
 * Keeps one persistent instance that passes login to SDK, records success and runs the caller's
 * callback. It also quits through SDK when Escape is released.
 */
using System;
using UnityEngine;

public class LoginAndExitManager : SingletonMonoBehaviour<LoginAndExitManager> {
    public bool IsLoginSuccess {
        get {
            Debug.LogError("当前是否登陆成功了:" + isLoginSuccess);
            return isLoginSuccess;
        }
        set {
            Debug.LogError("设置登陆bool:" + value);
            isLoginSuccess = value;
        }
    }

    private Action LoginSuccessCb;
    private bool isLoginSuccess;
    /// <summary>
    /// The load event is sent before the duplicate check, so every duplicate instance sends it too.
    /// </summary>
    private void Awake() {
        SDK.sendEvent("loadsuccess",string.Empty);
        if (this != Instance) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            SDK.exitGame();
        }
    }

    /// <summary>
    /// Only the last callback passed in is kept; if login fails, it is not called and stays stored.
    /// </summary>
    public void Login(Action LoginSuccessCb) {
        this.LoginSuccessCb = LoginSuccessCb;
        SDK.Login(LoginCb);
    }

    private void LoginCb(bool res) {
        if (res) {
            Debug.LogError("登录成功！！！！");
            IsLoginSuccess = true;
            if (LoginSuccessCb != null) {
                LoginSuccessCb();
            }
        }
        else {
            Debug.LogError("登录失败！！！！");
        }
    }
}
