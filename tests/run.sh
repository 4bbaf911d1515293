#!/usr/bin/env bash
# Builds and starts the site with its stand-ins (start.sh), tries each job over HTTP
# as the portal's pages and users do, then stops what it started.
cd "$(dirname "$0")/.."
SITE=http://127.0.0.1:8080
WS=http://127.0.0.1:8081/VelnetraRegistrationWEB.asmx
setsid ./start.sh &
PID=$!
trap 'kill -- -$PID 2>/dev/null' EXIT
for i in $(seq 180); do
    kill -0 $PID 2>/dev/null || { echo "start.sh failed"; exit 1; }
    curl -sf -o /dev/null $SITE/VelneTraCZ.aspx && curl -sf -o /dev/null -d userName= $WS/GetAccountInfo &&
        (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break
    sleep 1
done
passed=0 failed=0
check() { # name, actual, expected part of it
    if [[ "$2" == *"$3"* ]]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1: '$3' not in: ${2:0:300}"; fi
}

# 1. Landing redirect, to pages shown in the master page's layout
for host in www.velnetra.example sk.service.example; do
    page=$(curl -sL -H "Host: $host" -w '%{url_effective}' $SITE/Default.aspx)
    [ $host = sk.service.example ] && target=OrangeSK || target=VelneTraCZ
    check "Default.aspx for $host" "$page" "$SITE/$target.aspx"
    check "$target.aspx layout" "$page" 'id="ctl00_NavigationMenu"'
done

# What a form page answers: the redirect's Location, or the auto-submitting form's action and fields
post() { # page, form data
    curl -s -D - -d "$2" $SITE/$1 | grep -oE '^Location: [^[:space:]]+|action="[^"]*"|name="(err|errTitle|heslo)" value="[^"]*"'
}
# What the registration service stand-in holds of an account
account() { curl -s -d "userName=$1" $WS/GetAccountInfo; }
OK=http://www.velnetra.example/VelneTraCZweb.aspx?registrace=1

# 2. Web registration, with an SMS code and with an e-mail code; the name is then taken
check "DefaultWeb, SMS code" "$(post DefaultWeb.aspx 'jmeno=karel&heslo=k1&validate=karel@mail.example&pohlavi=muz&sms=SMSKOD01&psc=11000&Link=lp1')" "Location: $OK"
check "DefaultWeb, account" "$(account karel)" 'Channel="" AccountType="0"'
check "DefaultWeb, entry log without the password" "$(tail -1 run/*DefaultWeb_MJWeb_entry.txt)" '|jmeno=karel&heslo=***&validate='
check "DefaultWeb, e-mail code" "$(post DefaultWeb.aspx 'jmeno=nova&heslo=n1&validate=Nova@mail.example&pohlavi=zena&sms=MAILKOD1')" "Location: $OK"
# 3. Alroren registration: 14-day trial of account type 2
check "Alroren" "$(post DefaultWebAlroren.aspx 'jmeno=alena&heslo=a1&validate=alena@mail.example&sms=SMSKOD03&agree=on')" "Location: http://shop.service.example/download/VelneTraCZWebAlroren.aspx"
check "Alroren, account" "$(account alena)" "Channel=\"alroren\" AccountType=\"2\" RevertAccountAfter=\"$(date -d '+14 days' +%F)"
# 4. Lorvanor registration
check "Lorvanor" "$(post DefaultWebLorvanor.aspx 'jmeno=lucie&heslo=l1&validate=lucie@mail.example&sms=SMSKOD04&agree=off')" "Location: http://shop.music-portal.example/download/VelneTraCZWeb.aspx"
check "Lorvanor, account" "$(account lucie)" 'Channel="lorvanor" AccountType="2"'
# 5. Password change, then one that needs the new password
for pair in 'hesloold=tajne1&heslo=nove1' 'hesloold=nove1&heslo=nove2'; do
    check "ChangePassword $pair" "$(post ChangePassword.aspx "jmeno=novak&$pair")" 'errTitle" value="Změna hesla úspěšně provedena"'
done
# 6. Voucher: 30 more days of account type 2; the code is then used up
check "Voucher" "$(post PoukazAlroren.aspx 'jmeno=eva&heslo=tajne4&sms=POUK AZ01')" "Location: http://www.service.example/portal/PoukazSuccessAlroren.aspx"
check "Voucher, account" "$(account eva)" 'AccountType="2" RevertAccountAfter="2099-07-30T00:00:00"'
check "Voucher used" "$(post PoukazAlroren.aspx 'jmeno=eva&heslo=tajne4&sms=POUKAZ01')" 'err" value="Tento kód již byl použit"'

# Refusals of the registration pages, each to its own error page
WEB="jmeno=jiri&heslo=j1&validate=jiri@mail.example"
answer=$(post DefaultWeb.aspx "$WEB&sms=KOD")
check "code not 8 characters" "$answer" 'action="http://www.velnetra.example/PageError.aspx"'
check "code not 8 characters" "$answer" 'err" value="Registračn&#237; k&#243;d je neplatn&#253;"'
check "Alroren, code not 8 characters" "$(post DefaultWebAlroren.aspx "$WEB&sms=KOD")" 'err" value="Zadaný kód je neplatný"'
check "unknown code" "$(post DefaultWeb.aspx "$WEB&sms=NEZNAMY1")" 'err" value="Registračn&#237; k&#243;d je neplatn&#253;"'
check "Lorvanor, unknown code" "$(post DefaultWebLorvanor.aspx "$WEB&sms=NEZNAMY1")" 'err" value="Identifikační SMS kód je neplatný"'
check "phone taken" "$(post DefaultWeb.aspx "$WEB&sms=SMSNOVAK")" 'err" value="Zadané telefonní číslo je již přiřazeno jinému účtu"'
check "Alroren, phone taken" "$(post DefaultWebAlroren.aspx "$WEB&sms=SMSNOVAK")" 'action="http://www.service.example/portal/RegErrorAlroren.aspx"'
check "e-mail taken" "$(post DefaultWeb.aspx "jmeno=jiri&heslo=j1&validate=novak@mail.example&sms=MAILNOVA")" 'err" value="Zadaná e-mailová adresa je již přiřazena jinému účtu"'
check "e-mail differs" "$(post DefaultWeb.aspx "$WEB&sms=MAILKOD2")" 'err" value="Zadaná e-mailová adresa se neshoduje s adresou, na kterou byl zaslán registrační kód"'
check "name taken" "$(post DefaultWeb.aspx "jmeno=KAREL&heslo=j1&validate=jiri@mail.example&sms=SMSKOD02")" 'err" value="Takov&#253;to uživatel již existuje"'
check "Lorvanor, name taken" "$(post DefaultWebLorvanor.aspx "jmeno=alena&heslo=j1&sms=SMSKOD02")" 'action="http://www.music-portal.example/portal/RegErrorLorvanor.aspx"'
for page in DefaultWeb DefaultWebAlroren DefaultWebLorvanor PoukazAlroren; do
    check "$page, refusal without the password" "$(post $page.aspx "$WEB&sms=KOD")" 'heslo" value=""'
done

# Refusals of the password change and of the voucher
check "wrong old password" "$(post ChangePassword.aspx 'jmeno=novak&hesloold=tajne1&heslo=x')" 'err" value="Nesprávná kombinace jména a hesla"'
check "unknown account" "$(post ChangePassword.aspx 'jmeno=nikdo&hesloold=x&heslo=y')" 'err" value="Nesprávné uživatelské jméno. Pokud jste se do VelneTrau registrovali přes Seznam.cz'
check "seznamcz" "$(post ChangePassword.aspx 'jmeno=jana@seznam.example&hesloold=tajne2&heslo=x')" 'err" value="Vaše heslo do VelneTrau je shodné s heslem do služeb Seznamu.'
check "orangesk" "$(post ChangePassword.aspx 'jmeno=peter&hesloold=tajne3&heslo=x')" 'err" value="Jste uživatelem VelneTrau přihlášeným přes Orange.'
check "voucher, code not 8 characters" "$(post PoukazAlroren.aspx 'jmeno=eva&heslo=tajne4&sms=POUKAZ')" 'err" value="Zadaný kód je neplatný"'
check "voucher, unknown code" "$(post PoukazAlroren.aspx 'jmeno=eva&heslo=tajne4&sms=NEZNAMY1')" 'err" value="Zadaný kód je neplatný"'
check "voucher, wrong password" "$(post PoukazAlroren.aspx 'jmeno=eva&heslo=x&sms=POUKAZ02')" 'err" value="Uživatelské jméno nebo heslo nebylo zadáno správně nebo uživatel není registrován"'
check "voucher expired" "$(post PoukazAlroren.aspx 'jmeno=eva&heslo=tajne4&sms=POUKAZ02')" 'err" value="Platnost poukazu vypršela"'

# 7. Friendly links: stored once, then the name is taken; the method's own refusals
link() { # old link, new name: what the page shows
    curl -s --data-urlencode "oldlink=$1" --data-urlencode "newlink=$2" $SITE/FriendlyLinks.aspx | grep -o '<p id="result">[^<]*'
}
OLD='http://service.example/player.aspx?link=album%3D42&src=web'
check "FriendlyLinks layout" "$(curl -s $SITE/FriendlyLinks.aspx)" 'id="ctl00_NavigationMenu"'
check "friendly link" "$(link "$OLD" 'Moje Album_2 (live)!')" ">http://service.example/lp/moje-album-2-live-"
check "friendly link taken" "$(link "$OLD" 'moje album 2 live ')" ">Duplicate nice link"
check "empty old link" "$(link '' 'x')" ">ERROR: Empty link!"
check "empty new name" "$(link "$OLD" '')" ">ERROR: Empty new link!"
check "old link without link=" "$(link 'http://service.example/player.aspx?id=1&a=2' 'y')" ">The link has incorrect format!"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
